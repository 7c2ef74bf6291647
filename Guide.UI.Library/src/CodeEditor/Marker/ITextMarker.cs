namespace Jaldanex.Guide.Ui.CodeEditor.Marker
{
    /// <summary>
    /// A marked range of a code editor's text, from Offset to EndOffset inclusive. Underline and
    /// Background are resource keys of a Pen and a Brush (null: none); Tooltip is shown on hover.
    /// </summary>
    public interface ITextMarker
    {
        int Offset { get; }

        int EndOffset { get; }

        string Tooltip { get; }

        string Underline { get; }

        string Background { get; }
    }
}
