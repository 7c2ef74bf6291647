/*
 * Keeps text markers grouped by an arbitrary category key and wraps each one in a VisualTextMarker
 * that tracks its own offsets. Adding or clearing markers calls the invalidate action given at
 * construction. The internal queries flatten all categories and filter by offset or by line.
 * UpdateTextMarkers moves every stored marker after a document change, so callers must forward
 * each change for the offsets to stay in step with the text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Utilities;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace Jaldanex.Guide.Ui.CodeEditor.Marker
{
    internal class MarkerService : IMarkerServiceInternal, IMarkerService
    {
        private readonly Action _invalidateAction;
        /// <summary>
        /// Maps a category key to its markers. A category's list is created on first use, and
        /// ClearTextMarkers empties it but does not remove it.
        /// </summary>
        private readonly IDictionary<object, List<VisualTextMarker>> _textMarkers;

        public MarkerService(Action invalidateAction)
        {
            Precondition.IsNotNull(invalidateAction, nameof(invalidateAction));

            _invalidateAction = invalidateAction;
            _textMarkers = new Dictionary<object, List<VisualTextMarker>>();
        }

        public void AddTextMarker(object category, ITextMarker textMarker)
        {
            if (!_textMarkers.TryGetValue(category, out List<VisualTextMarker> markers))
            {
                markers = new List<VisualTextMarker>();
                _textMarkers[category] = markers;
            }
            var visualTextMarker = new VisualTextMarker(textMarker);
            markers.Add(visualTextMarker);
            // Invalidation runs after every single add, so adding ten markers triggers ten
            // callbacks.
            _invalidateAction();
        }

        public void ClearTextMarkers(object category)
        {
            if (_textMarkers.TryGetValue(category, out List<VisualTextMarker> markers))
            {
                markers.Clear();
            }

            // Runs even when the category is unknown and nothing was cleared.
            _invalidateAction();
        }

        #region IMarkerServiceInternal

        public IEnumerable<VisualTextMarker> GetTextMarkersForOffset(int offset)
        {
            return _textMarkers.SelectMany(e => e.Value).Where(m => m.ContainsOffset(offset));
        }
        
        public IEnumerable<VisualTextMarker> GetTextMarkersForLine(DocumentLine line)
        {
            return _textMarkers.SelectMany(e => e.Value).Where(m => m.IsInLine(line));
        }

        public void UpdateTextMarkers(DocumentChangeEventArgs documentChangeEventArgs)
        {
            foreach (var textMarker in _textMarkers.SelectMany(e => e.Value))
            {
                textMarker.UpdateLocation(documentChangeEventArgs);
            }
        }
        #endregion
    }
}
