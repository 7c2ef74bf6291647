// Stand-in for AvalonEdit: the document model. A TextDocument holds the text and a table of line
// starts; lines end at "\r\n", "\n" or "\r". Offsets count characters from 0, lines and columns
// count from 1. Every edit raises Changed with what was removed and inserted, then TextChanged.
using System;
using System.Collections.Generic;
using System.Text;

namespace ICSharpCode.AvalonEdit.Document
{
    public interface ISegment
    {
        int Offset { get; }

        int Length { get; }

        int EndOffset { get; }
    }

    public struct TextLocation
    {
        public TextLocation(int line, int column)
        {
            Line = line;
            Column = column;
        }

        public int Line { get; }

        public int Column { get; }
    }

    /// <summary>A line of the document as it was when asked for.</summary>
    public sealed class DocumentLine : ISegment
    {
        internal DocumentLine(int lineNumber, int offset, int length, int delimiterLength)
        {
            LineNumber = lineNumber;
            Offset = offset;
            Length = length;
            DelimiterLength = delimiterLength;
        }

        public int LineNumber { get; }

        public int Offset { get; }

        /// <summary>The length without the line delimiter.</summary>
        public int Length { get; }

        public int EndOffset => Offset + Length;

        public int DelimiterLength { get; }

        public int TotalLength => Length + DelimiterLength;
    }

    public class DocumentChangeEventArgs : EventArgs
    {
        public DocumentChangeEventArgs(int offset, string removedText, string insertedText)
        {
            Offset = offset;
            RemovedText = removedText ?? string.Empty;
            InsertedText = insertedText ?? string.Empty;
        }

        public int Offset { get; }

        public string RemovedText { get; }

        public string InsertedText { get; }

        public int RemovalLength => RemovedText.Length;

        public int InsertionLength => InsertedText.Length;

        /// <summary>
        /// Where an offset of the old text lies in the new one: before the change it stays, after
        /// it moves by the change in length, inside the removed text it goes to the change's start.
        /// </summary>
        public int GetNewOffset(int offset)
        {
            if (offset <= Offset)
            {
                return offset;
            }
            if (offset >= Offset + RemovalLength)
            {
                return offset + InsertionLength - RemovalLength;
            }
            return Offset;
        }
    }

    public class TextDocument
    {
        private readonly StringBuilder _text = new StringBuilder();
        private readonly List<int> _lineStarts = new List<int> { 0 };
        private string _cachedText = string.Empty;

        public event EventHandler<DocumentChangeEventArgs> Changed;

        public event EventHandler TextChanged;

        public string Text
        {
            get => _cachedText ?? (_cachedText = _text.ToString());
            set => Replace(0, TextLength, value ?? string.Empty);
        }

        public int TextLength => _text.Length;

        public int LineCount => _lineStarts.Count;

        public char GetCharAt(int offset) => _text[offset];

        public string GetText(int offset, int length)
        {
            CheckRange(offset, length);
            return _text.ToString(offset, length);
        }

        public void Insert(int offset, string text) => Replace(offset, 0, text);

        public void Replace(int offset, int length, string text)
        {
            CheckRange(offset, length);
            text = text ?? string.Empty;
            if (length == 0 && text.Length == 0)
            {
                return;
            }
            string removed = _text.ToString(offset, length);
            _text.Remove(offset, length).Insert(offset, text);
            _cachedText = null;
            UpdateLineStarts(offset);
            Changed?.Invoke(this, new DocumentChangeEventArgs(offset, removed, text));
            TextChanged?.Invoke(this, EventArgs.Empty);
        }

        public DocumentLine GetLineByNumber(int number)
        {
            if (number < 1 || number > LineCount)
            {
                throw new ArgumentOutOfRangeException(nameof(number), number, $"The document has lines 1 to {LineCount}.");
            }
            int start = _lineStarts[number - 1];
            int next = number < LineCount ? _lineStarts[number] : TextLength;
            int delimiter = 0;
            if (number < LineCount)
            {
                delimiter = next - start >= 2 && _text[next - 2] == '\r' && _text[next - 1] == '\n' ? 2 : 1;
            }
            return new DocumentLine(number, start, next - start - delimiter, delimiter);
        }

        public DocumentLine GetLineByOffset(int offset)
        {
            CheckRange(offset, 0);
            return GetLineByNumber(LineIndexOf(offset) + 1);
        }

        public IEnumerable<DocumentLine> Lines
        {
            get
            {
                for (int number = 1; number <= LineCount; number++)
                {
                    yield return GetLineByNumber(number);
                }
            }
        }

        public int GetOffset(TextLocation location) => GetOffset(location.Line, location.Column);

        /// <summary>The offset of a line and column; a column past the line's end gives the end.</summary>
        public int GetOffset(int line, int column)
        {
            var documentLine = GetLineByNumber(Math.Max(1, Math.Min(line, LineCount)));
            return documentLine.Offset + Math.Max(0, Math.Min(column - 1, documentLine.Length));
        }

        public TextLocation GetLocation(int offset)
        {
            var line = GetLineByOffset(offset);
            return new TextLocation(line.LineNumber, offset - line.Offset + 1);
        }

        private int LineIndexOf(int offset)
        {
            int index = _lineStarts.BinarySearch(offset);
            return index >= 0 ? index : ~index - 1;
        }

        // Lines before the one holding the change keep their starts; the rest are scanned anew
        // from the line before it, so that a "\r" and "\n" brought together count as one break.
        private void UpdateLineStarts(int changeOffset)
        {
            int index = Math.Max(0, LineIndexOf(changeOffset) - 1);
            int start = _lineStarts[index];
            _lineStarts.RemoveRange(index + 1, _lineStarts.Count - index - 1);
            for (int i = start; i < _text.Length; i++)
            {
                char c = _text[i];
                if (c == '\r' && i + 1 < _text.Length && _text[i + 1] == '\n')
                {
                    i++;
                    _lineStarts.Add(i + 1);
                }
                else if (c == '\r' || c == '\n')
                {
                    _lineStarts.Add(i + 1);
                }
            }
        }

        private void CheckRange(int offset, int length)
        {
            if (offset < 0 || length < 0 || offset + length > TextLength)
            {
                throw new ArgumentOutOfRangeException(nameof(offset), $"{offset}+{length} lies outside the text of length {TextLength}.");
            }
        }
    }
}
