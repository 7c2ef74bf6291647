/*
 * Holds the live position and resolved look of one ITextMarker. The offsets are copied at
 * construction and then shifted by UpdateLocation on each document change. The underline pen and
 * background brush are looked up once, by resource key, in the application's resources.
 */
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;

namespace Jaldanex.Guide.Ui.CodeEditor.Marker
{
    internal sealed class VisualTextMarker
    {
        private readonly ITextMarker _textMarker;
        
        public int StartOffset { get; private set; }

        public int EndOffset { get; private set; }

        public string ToolTip => _textMarker.Tooltip;

        public Pen Underline { get; }

        public Brush Background { get; }

        public VisualTextMarker(ITextMarker textMarker)
        {
            _textMarker = textMarker;

            StartOffset = _textMarker.Offset;
            // Stores the end one past the marker's EndOffset, so a marker at 4–7 is stored as 4–8.
            EndOffset = _textMarker.EndOffset + 1;
            if (textMarker.Underline != null)
            {
                Underline = FindResource<Pen>(textMarker.Underline);
            }
            if (textMarker.Background != null)
            {
                Background = FindResource<Brush>(textMarker.Background);
            }
        }

        private static TResource FindResource<TResource>(string resourceKey) where TResource : class
        {
            // FindResource throws when the key is missing. A resource of another type comes back
            // as null through the as cast.
            return Application.Current.FindResource(resourceKey) as TResource;
        }

        public void UpdateLocation(DocumentChangeEventArgs args)
        {
            // GetNewOffset maps an old offset through the change, so inserting 3 characters before
            // StartOffset 10 moves it to 13.
            StartOffset = args.GetNewOffset(StartOffset);
            EndOffset = args.GetNewOffset(EndOffset);
        }
        
        public bool IsInLine(DocumentLine line)
        {
            // True when the marker's start lies within the line, with both line ends inclusive.
            // The end offset is not consulted.
            return line.Offset <= StartOffset && !(line.EndOffset < StartOffset);
        }

        public bool ContainsOffset(int offset)
        {
            // Both ends are inclusive, so with a stored range of 4–8, offsets 4 through 8 all
            // match.
            return StartOffset <= offset && !(offset > EndOffset);
        }
    }
}
