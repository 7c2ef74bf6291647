namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Abstract severity visitor implementation. Override a method to handle the corresponding severity.
    /// </summary>
    public abstract class AbstractSeverityVisitor<TArg,TResult> : ISeverityVisitor<TArg,TResult>
    {
        /// <summary>
        /// Visits the <typeparamref name="TArg"/> with an <see cref="Severity.Error"/> severity.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>The result.</returns>
        public virtual TResult VisitError(TArg arg)
        {
            return default(TResult);
        }

        /// <summary>
        /// Visits the <typeparamref name="TArg"/> with an <see cref="Severity.Warning"/> severity.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>The result.</returns>
        public virtual TResult VisitWarning(TArg arg)
        {
            return default(TResult);
        }

        /// <summary>
        /// Visits the <typeparamref name="TArg"/> with an <see cref="Severity.Info"/> severity.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>The result.</returns>
        public virtual TResult VisitInfo(TArg arg)
        {
            return default(TResult);
        }
    }
}
