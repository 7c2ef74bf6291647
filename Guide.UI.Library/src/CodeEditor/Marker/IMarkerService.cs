namespace Jaldanex.Guide.Ui.CodeEditor.Marker
{
    /// <summary>
    /// Adds and clears the text markers of a code editor, grouped by a caller-chosen category.
    /// </summary>
    public interface IMarkerService
    {
        void AddTextMarker(object category, ITextMarker textMarker);

        void ClearTextMarkers(object category);
    }
}
