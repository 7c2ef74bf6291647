// Stand-in for AvalonEdit: reads a syntax definition in XSHD form, e.g.
//   <SyntaxDefinition name="Log" xmlns="http://icsharpcode.net/sharpdevelop/syntaxdefinition/2008">
//     <Color name="Error" foreground="Red" fontWeight="bold" />
//     <RuleSet>
//       <Span color="Error" begin="\[ERROR\]" end="$" />
//       <Rule color="Error">failed</Rule>
//     </RuleSet>
//   </SyntaxDefinition>
// Named colours (foreground, fontWeight) and the first rule set without a name are read; a rule
// or span takes a named colour through "color".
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
            var colors = root.Elements().Where(e => e.Name.LocalName == "Color")
                .Select(e => ReadColor(e, (string)e.Attribute("name"))).ToList();
            var definition = new HighlightingDefinition();

            var ruleSet = root.Elements().FirstOrDefault(e => e.Name.LocalName == "RuleSet" && e.Attribute("name") == null);
            if (ruleSet == null)
            {
                return definition;
            }
            foreach (var element in ruleSet.Elements())
            {
                HighlightingColor color = colors.FirstOrDefault(c => c.Name == (string)element.Attribute("color"));
                // Only Rule and Span elements are read; Keywords elements, which AvalonEdit turns
                // into word rules, are skipped.
                switch (element.Name.LocalName)
                {
                    case "Rule":
                        definition.Rules.Add(new HighlightingRule { Regex = new Regex(element.Value), Color = color });
                        break;
                    case "Span":
                        definition.Rules.Add(new HighlightingRule
                        {
                            Regex = new Regex((string)element.Attribute("begin")),
                            EndRegex = new Regex((string)element.Attribute("end")),
                            Color = color
                        });
                        break;
                }
            }
            return definition;
        }

        private static HighlightingColor ReadColor(XElement element, string name)
        {
            var color = new HighlightingColor { Name = name };
            if (element.Attribute("foreground") is XAttribute foreground)
            {
                var brush = (Brush)new BrushConverter().ConvertFromInvariantString(foreground.Value);
                brush.Freeze();
                color.Foreground = brush;
            }
            if (element.Attribute("fontWeight") is XAttribute weight)
            {
                color.FontWeight = (FontWeight)new FontWeightConverter().ConvertFromInvariantString(weight.Value);
            }
            return color;
        }
    }
}
