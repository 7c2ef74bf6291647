// Stand-in for AvalonEdit: reads a syntax definition in XSHD form, e.g.
//   <SyntaxDefinition name="Log" xmlns="http://icsharpcode.net/sharpdevelop/syntaxdefinition/2008">
//     <Color name="Error" foreground="Red" fontWeight="bold" />
//     <RuleSet ignoreCase="true">
//       <Span color="Comment" begin="//" />
//       <Span color="String"><Begin>"</Begin><End>"</End></Span>
//       <Keywords color="Error"><Word>error</Word><Word>failed</Word></Keywords>
//       <Rule foreground="Blue">\d+</Rule>
//     </RuleSet>
//   </SyntaxDefinition>
// Named colours and the first rule set without a name are read; a rule, span or keyword list
// takes a named colour through "color" or its own foreground, background, fontWeight, fontStyle.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
    public static class HighlightingLoader
    {
        public static IHighlightingDefinition Load(XmlReader reader, IHighlightingDefinitionReferenceResolver resolver)
        {
            var root = XDocument.Load(reader).Root;
            if (root == null || root.Name.LocalName != "SyntaxDefinition")
            {
                throw new XmlException("A syntax definition must start with <SyntaxDefinition>.");
            }
            var colors = root.Elements().Where(e => e.Name.LocalName == "Color")
                .Select(e => ReadColor(e, (string)e.Attribute("name"))).ToList();
            var definition = new HighlightingDefinition { Name = (string)root.Attribute("name") };

            var ruleSet = root.Elements().FirstOrDefault(e => e.Name.LocalName == "RuleSet" && e.Attribute("name") == null);
            if (ruleSet == null)
            {
                return definition;
            }
            var options = (bool?)ruleSet.Attribute("ignoreCase") == true ? RegexOptions.IgnoreCase : RegexOptions.None;
            foreach (var element in ruleSet.Elements())
            {
                HighlightingColor color = FindColor(element, colors);
                switch (element.Name.LocalName)
                {
                    case "Rule":
                        definition.Rules.Add(new HighlightingRule { Regex = new Regex(element.Value, options), Color = color });
                        break;
                    case "Keywords":
                        var words = element.Elements().Where(w => w.Name.LocalName == "Word").Select(w => Regex.Escape(w.Value.Trim()));
                        definition.Rules.Add(new HighlightingRule { Regex = new Regex($@"\b(?:{string.Join("|", words)})\b", options), Color = color });
                        break;
                    case "Span":
                        string begin = (string)element.Attribute("begin") ?? element.Elements().FirstOrDefault(e => e.Name.LocalName == "Begin")?.Value;
                        string end = (string)element.Attribute("end") ?? element.Elements().FirstOrDefault(e => e.Name.LocalName == "End")?.Value;
                        if (begin == null)
                        {
                            throw new XmlException("A <Span> needs a begin.");
                        }
                        definition.Rules.Add(new HighlightingRule
                        {
                            Regex = new Regex(begin, options),
                            EndRegex = new Regex(end ?? "$", options),
                            Color = color
                        });
                        break;
                }
            }
            return definition;
        }

        private static HighlightingColor FindColor(XElement element, System.Collections.Generic.IList<HighlightingColor> colors)
        {
            string name = (string)element.Attribute("color");
            if (name == null)
            {
                return ReadColor(element, null);
            }
            return colors.FirstOrDefault(c => c.Name == name)
                ?? throw new XmlException($"The colour \"{name}\" is not defined.");
        }

        private static HighlightingColor ReadColor(XElement element, string name)
        {
            var color = new HighlightingColor { Name = name };
            if (element.Attribute("foreground") is XAttribute foreground)
            {
                color.Foreground = ReadBrush(foreground.Value);
            }
            if (element.Attribute("background") is XAttribute background)
            {
                color.Background = ReadBrush(background.Value);
            }
            if (element.Attribute("fontWeight") is XAttribute weight)
            {
                color.FontWeight = (FontWeight)new FontWeightConverter().ConvertFromInvariantString(weight.Value);
            }
            if (element.Attribute("fontStyle") is XAttribute style)
            {
                color.FontStyle = (FontStyle)new FontStyleConverter().ConvertFromInvariantString(style.Value);
            }
            return color;
        }

        private static Brush ReadBrush(string value)
        {
            var brush = (Brush)new BrushConverter().ConvertFromInvariantString(value);
            brush.Freeze();
            return brush;
        }
    }
}
