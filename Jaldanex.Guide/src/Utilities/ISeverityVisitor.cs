/*
 * Visitor with one method per severity: error, warning and info. The argument type is
 * contravariant and the result type is covariant.
 */
namespace Jaldanex.Guide.Utilities
{
    public interface ISeverityVisitor<in TArg, out TResult>
    {
        TResult VisitError(TArg arg);

        TResult VisitWarning(TArg arg);

        TResult VisitInfo(TArg arg);
    }
}
