/*
 * Visitor over the two translation content kinds, Segment and SegmentList.
 */
namespace Jaldanex.Guide.Studio.Language.Model
{
    public interface ITranslationContentVisitor
    {
        void Visit(Segment seg);
        void Visit(SegmentList seg);
    }
}
