/*
 * Paints text markers into AvalonEdit's line rendering. For each document line it asks the marker
 * service for that line's markers and changes the visual elements where marker and line overlap.
 * Each element in that range gets the marker's background brush and an added underline decoration.
 * Either step is skipped when the marker has no brush or pen.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace Jaldanex.Guide.Ui.CodeEditor.Marker
{
    internal class TextMarkerHighlighter : DocumentColorizingTransformer
    {
        private readonly IMarkerServiceInternal _markerService;

        public TextMarkerHighlighter(IMarkerServiceInternal markerService)
        {
            _markerService = markerService;
        }

        protected override void ColorizeLine(DocumentLine line)
        {
            foreach (VisualTextMarker textMarker in _markerService.GetTextMarkersForLine(line))
            {
                ColorizeLine(line, textMarker);
            }
        }

        private void ColorizeLine(DocumentLine line, VisualTextMarker textMarker)
        {
            // Clamps the marker to the line. For example, a marker spanning 5–20 on a line
            // spanning 10–15 colors only 10–15.
            int startOffset = Math.Max(textMarker.StartOffset, line.Offset);
            int endOffset = Math.Min(textMarker.EndOffset, line.EndOffset);

            ChangeLinePart(startOffset, endOffset, element => ColorizeVisualLineElement(element, textMarker));
        }

        private void ColorizeVisualLineElement(VisualLineElement element, VisualTextMarker textMarker)
        {
            if (textMarker.Background != null)
            {
                element.TextRunProperties.SetBackgroundBrush(textMarker.Background);
            }

            if (textMarker.Underline != null)
            {
                // Adds to the run's existing decorations. When none are set, it creates a new
                // collection and attaches it first.
                TextDecorationCollection decorations = element.TextRunProperties.TextDecorations;
                if (decorations == null)
                {
                    decorations = new TextDecorationCollection();
                    element.TextRunProperties.SetTextDecorations(decorations);
                }

                // FontRecommended makes the pen thickness relative to the font's recommended
                // underline thickness.
                var decoration = new TextDecoration { Pen = textMarker.Underline, PenThicknessUnit = TextDecorationUnit.FontRecommended };
                decorations.Add(decoration);
            }
        }
    }
}
