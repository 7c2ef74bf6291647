/*
 * Marks a segment as either plain text or a filter.
 */
namespace Jaldanex.Guide.Ui.Misc
{
    public enum SegmentType
    {
        Text,
        Filter,
    }
}
