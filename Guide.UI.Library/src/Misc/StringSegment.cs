/*
 * Holds one piece of split text together with a flag telling whether it is plain text or a filter
 * match; StringSplitter produces ordered sequences of these.
 */
namespace Jaldanex.Guide.Ui.Misc
{
    public struct StringSegment
    {
        #region Properties

        public string Text { get; }

        public SegmentType Type { get; }

        #endregion

        #region Constructor

        public StringSegment(string text, SegmentType type)
        {
            Text = text;
            Type = type;
        }

        #endregion

        public override string ToString()
        {
            // Renders as "Filter: abc", which shows both parts in debugger and log output.
            return $"{Type}: {Text}";
        }

        public static StringSegment FromText(string text)
        {
            return new StringSegment(text, SegmentType.Text);
        }

        public static StringSegment FromFilter(string filter)
        {
            return new StringSegment(filter, SegmentType.Filter);
        }
    }
}
