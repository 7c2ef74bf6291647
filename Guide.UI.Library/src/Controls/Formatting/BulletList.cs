using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Ui.Controls.Formatting
{
    /// <summary>
    /// Renders list of items with specified bullet.
    /// </summary>
    public class BulletList : IFormattedStringElement
    {
        /// <summary>
        /// Bullet that will be displayed next to each item.
        /// </summary>
        public static readonly string DefaultBullet = "\u2022";

        /// <summary>
        /// List of items. One item cen be composed of many IFormattedStringElement. For example one item can be
        /// composed of one Bold with specified text, one TextRun with other text and one Italic with another text.
        /// </summary>
        public IReadOnlyList<IEnumerable<IFormattedStringElement>> Items { get; }

        /// <summary>
        /// Bullet that will be displayed next to each item.
        /// </summary>
        public string Bullet { get; }

        /// <summary>
        /// Creates a new instance of <see cref="BulletList"/>.
        /// </summary>
        /// <param name="items">List of items displayed in this list.</param>
        /// <param name="bullet">Bullet that will be displayed next to each item.</param>
        public BulletList(IEnumerable<IEnumerable<IFormattedStringElement>> items, string bullet)
        {
            Items = items.ToList();
            Bullet = bullet;
        }

        /// <inheritdoc />
        public T Accept<T>(IFormattedStringElementVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
