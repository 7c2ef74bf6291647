// Stand-in for AvalonEdit: how a line is coloured before it is drawn. The TextView cuts each line
// it draws into VisualLineElements, one at first, and hands it to each line transformer in turn;
// a DocumentColorizingTransformer splits elements at the offsets it names and changes their
// TextRunProperties (brushes, typeface, decorations), which the TextView then draws.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Rendering
{
    public enum KnownLayer
    {
        Background
    }

    public interface IVisualLineTransformer
    {
        void Transform(VisualLine line);
    }

    public class VisualLineElementTextRunProperties
    {
        public Brush ForegroundBrush { get; private set; }

        public Brush BackgroundBrush { get; private set; }

        public Typeface Typeface { get; private set; }

        public TextDecorationCollection TextDecorations { get; private set; }

        internal VisualLineElementTextRunProperties(Brush foreground, Typeface typeface)
        {
            ForegroundBrush = foreground;
            Typeface = typeface;
        }

        public void SetForegroundBrush(Brush brush) => ForegroundBrush = brush;

        public void SetBackgroundBrush(Brush brush) => BackgroundBrush = brush;

        public void SetTypeface(Typeface typeface) => Typeface = typeface;

        public void SetTextDecorations(TextDecorationCollection decorations) => TextDecorations = decorations;

        internal VisualLineElementTextRunProperties Clone()
        {
            var clone = (VisualLineElementTextRunProperties)MemberwiseClone();
            // Each piece of a split element gets decorations of its own to add to.
            clone.TextDecorations = TextDecorations == null ? null : new TextDecorationCollection(TextDecorations);
            return clone;
        }
    }

    /// <summary>A run of a line drawn with one set of properties; offsets are document offsets.</summary>
    public class VisualLineElement
    {
        internal VisualLineElement(int startOffset, int endOffset, VisualLineElementTextRunProperties properties)
        {
            StartOffset = startOffset;
            EndOffset = endOffset;
            TextRunProperties = properties;
        }

        public int StartOffset { get; }

        public int EndOffset { get; }

        public int DocumentLength => EndOffset - StartOffset;

        public VisualLineElementTextRunProperties TextRunProperties { get; }
    }

    public class VisualLine
    {
        internal VisualLine(TextDocument document, DocumentLine line, VisualLineElementTextRunProperties defaultProperties)
        {
            Document = document;
            FirstDocumentLine = line;
            Elements = new List<VisualLineElement> { new VisualLineElement(line.Offset, line.EndOffset, defaultProperties) };
        }

        public TextDocument Document { get; }

        public DocumentLine FirstDocumentLine { get; }

        public List<VisualLineElement> Elements { get; }
    }

    public abstract class DocumentColorizingTransformer : IVisualLineTransformer
    {
        protected VisualLine CurrentContext { get; private set; }

        public void Transform(VisualLine line)
        {
            CurrentContext = line;
            try
            {
                ColorizeLine(line.FirstDocumentLine);
            }
            finally
            {
                CurrentContext = null;
            }
        }

        protected abstract void ColorizeLine(DocumentLine line);

        /// <summary>Applies the action to the part of the current line between the two offsets.</summary>
        protected void ChangeLinePart(int startOffset, int endOffset, Action<VisualLineElement> action)
        {
            var line = CurrentContext ?? throw new InvalidOperationException("ChangeLinePart works only while a line is colourized.");
            startOffset = Math.Max(startOffset, line.FirstDocumentLine.Offset);
            endOffset = Math.Min(endOffset, line.FirstDocumentLine.EndOffset);
            if (startOffset >= endOffset)
            {
                return;
            }
            Split(line.Elements, startOffset);
            Split(line.Elements, endOffset);
            foreach (var element in line.Elements.Where(e => e.StartOffset >= startOffset && e.EndOffset <= endOffset).ToList())
            {
                action(element);
            }
        }

        private static void Split(List<VisualLineElement> elements, int offset)
        {
            int index = elements.FindIndex(e => e.StartOffset < offset && offset < e.EndOffset);
            if (index < 0)
            {
                return;
            }
            var element = elements[index];
            elements[index] = new VisualLineElement(element.StartOffset, offset, element.TextRunProperties.Clone());
            elements.Insert(index + 1, new VisualLineElement(offset, element.EndOffset, element.TextRunProperties.Clone()));
        }
    }
}
