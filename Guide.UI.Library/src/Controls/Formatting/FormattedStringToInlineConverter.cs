/*
 * Turns FormattedString elements into WPF inlines by visitor dispatch. Each element's Accept calls
 * the matching Visit overload on the single shared instance, which builds a Run, a LineBreak, a
 * Hyperlink or a Span. Hyperlinks and bullet lists convert their children recursively through
 * Convert, so nested elements pass through the same overloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Ui.Controls.Formatting
{
    /// <summary>
    /// Converts FormattedString into WPF Inline elements.
    /// </summary>
    public class FormattedStringToInlineConverter : IFormattedStringElementVisitor<Inline>
    {
        /// <summary>
        /// Placed between the bullet and the item so the line does not wrap right after the bullet.
        /// </summary>
        private const string NON_BREAKING_SPACE = "\u00A0";

        private FormattedStringToInlineConverter()
        { }

        /// <summary>
        /// Singleton instance of FormattedStringToInlineConverter.
        /// </summary>
        public static readonly FormattedStringToInlineConverter Instance = new FormattedStringToInlineConverter();


        /// <inheritdoc />
        public Inline Visit(TextRun run)
        {
            return new Run(run.Text);
        }

        /// <inheritdoc />
        public Inline Visit(Bold run)
        {
            // Bold and Italic derive from TextRun but override Accept, so they reach their own
            // overloads rather than the plain TextRun one.
            return new Run(run.Text) { FontWeight = FontWeights.Bold };
        }

        /// <inheritdoc />
        public Inline Visit(Italic run)
        {
            return new Run(run.Text) { FontStyle = FontStyles.Italic };
        }

        /// <inheritdoc />
        public Inline Visit(Hyperlink span)
        {
            var hyperlink = new System.Windows.Documents.Hyperlink();
            hyperlink.Command = span.Command;
            // Converts the children through Convert and adds the results to the hyperlink's
            // inlines.
            hyperlink.Inlines.AddRange(Convert(span.Children));
            return hyperlink;
        }

        public Inline Visit(BulletList bulletList)
        {
            Span listElement = new Span();
            bool isFirst = true;

            foreach (var item in bulletList.Items)
            {
                if (!isFirst)
                {
                    // Line breaks go only between items, so three items give two breaks and no
                    // trailing one.
                    listElement.Inlines.Add(new LineBreak());
                }
                // Adding a string creates a Run inline. Each item is laid out as the bullet, a
                // non-breaking space, and then the item's converted elements.
                listElement.Inlines.Add(bulletList.Bullet);
                listElement.Inlines.Add(NON_BREAKING_SPACE);
                listElement.Inlines.AddRange(Convert(item));
                isFirst = false;
            }
            return listElement;
        }

        /// <inheritdoc />
        public Inline Visit(NewLine run)
        {
            return new LineBreak();
        }

        private IEnumerable<Inline> Convert(IEnumerable<IFormattedStringElement> elements)
        {
            // Uses Instance, which is the object running this method because the constructor is
            // private.
            return elements.Select(element => element.Accept(Instance));
        }
    }
}
