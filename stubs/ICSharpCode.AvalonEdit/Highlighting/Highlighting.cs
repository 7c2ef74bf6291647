// Stand-in for AvalonEdit: syntax highlighting. A definition holds named colours and the rules of
// its main rule set, read from XSHD by HighlightingLoader; HighlightingManager keeps definitions by
// name; a TextEditor whose SyntaxHighlighting is set colours each line through a
// HighlightingColorizer. Rules work within one line: a span whose end is not on its line runs to the
// line's end.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    public interface IHighlightingDefinition
    {
        /// <summary>The rules of the main rule set, in the order they are tried.</summary>
        IList<HighlightingRule> Rules { get; }
    }

    public interface IHighlightingDefinitionReferenceResolver
    {
    }

    public class HighlightingColor
    {
        public string Name { get; set; }

        public Brush Foreground { get; set; }

        public FontWeight? FontWeight { get; set; }
    }

    /// <summary>
    /// A rule colours what its regex matches; a span rule has an end regex too and colours from
    /// the start of its match to the end of the end's match.
    /// </summary>
    public class HighlightingRule
    {
        public Regex Regex { get; set; }

        public Regex EndRegex { get; set; }

        public HighlightingColor Color { get; set; }
    }

    internal class HighlightingDefinition : IHighlightingDefinition
    {
        public IList<HighlightingRule> Rules { get; } = new List<HighlightingRule>();
    }

    public class HighlightingManager : IHighlightingDefinitionReferenceResolver
    {
        private readonly Dictionary<string, IHighlightingDefinition> _definitions = new Dictionary<string, IHighlightingDefinition>();

        public static HighlightingManager Instance { get; } = new HighlightingManager();

        public IHighlightingDefinition GetDefinition(string name)
        {
            lock (_definitions)
            {
                return name != null && _definitions.TryGetValue(name, out var definition) ? definition : null;
            }
        }

        /// <summary>Keeps the definition under its name; this stand-in does not look definitions up by file extension.</summary>
        public void RegisterHighlighting(string name, string[] extensions, IHighlightingDefinition highlighting)
        {
            lock (_definitions)
            {
                _definitions[name] = highlighting;
            }
        }
    }

    public class HighlightingColorizer : DocumentColorizingTransformer
    {
        private readonly IHighlightingDefinition _definition;

        public HighlightingColorizer(IHighlightingDefinition definition)
        {
            _definition = definition;
        }

        protected override void ColorizeLine(DocumentLine line)
        {
            string text = CurrentContext.Document.GetText(line.Offset, line.Length);
            int position = 0;
            while (position < text.Length)
            {
                // The rule whose match starts first wins; of those starting at one place, the first listed.
                var next = _definition.Rules
                    .Select(rule => (rule, match: rule.Regex.Match(text, position)))
                    .Where(candidate => candidate.match.Success)
                    .OrderBy(candidate => candidate.match.Index)
                    .FirstOrDefault();
                if (next.rule == null)
                {
                    break;
                }
                int start = next.match.Index;
                int end = start + next.match.Length;
                if (next.rule.EndRegex != null)
                {
                    var endMatch = next.rule.EndRegex.Match(text, end);
                    end = endMatch.Success ? endMatch.Index + endMatch.Length : text.Length;
                }
                if (end > start)
                {
                    Apply(line.Offset + start, line.Offset + end, next.rule.Color);
                }
                position = end > position ? end : position + 1;
            }
        }

        private void Apply(int startOffset, int endOffset, HighlightingColor color)
        {
            if (color == null)
            {
                return;
            }
            ChangeLinePart(startOffset, endOffset, element =>
            {
                var properties = element.TextRunProperties;
                if (color.Foreground != null)
                {
                    properties.SetForegroundBrush(color.Foreground);
                }
                if (color.FontWeight.HasValue)
                {
                    var typeface = properties.Typeface;
                    properties.SetTypeface(new Typeface(typeface.FontFamily, typeface.Style,
                        color.FontWeight.Value, typeface.Stretch));
                }
            });
        }
    }
}
