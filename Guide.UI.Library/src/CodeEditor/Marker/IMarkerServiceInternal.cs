using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Document;

namespace Jaldanex.Guide.Ui.CodeEditor.Marker
{
    /// <summary>
    /// The editor-side view of the marker service: lookups for painting and tooltips, and
    /// moving the markers along with document changes.
    /// </summary>
    internal interface IMarkerServiceInternal : IMarkerService
    {
        IEnumerable<VisualTextMarker> GetTextMarkersForOffset(int offset);

        IEnumerable<VisualTextMarker> GetTextMarkersForLine(DocumentLine line);

        void UpdateTextMarkers(DocumentChangeEventArgs documentChangeEventArgs);
    }
}
