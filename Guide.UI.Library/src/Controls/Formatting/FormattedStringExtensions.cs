using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Ui.Controls.Formatting
{
    /// <summary>
    /// Contains convenient methods for populating <see cref="FormattedString"/>.
    /// </summary>
    public static class FormattedStringExtensions
    {
        /// <summary>
        /// Appends a collection of formatted elements to an existing FormattedString instance.
        /// </summary>
        /// <param name="formattedString">FormattedString instance that will be modified.</param>
        /// <param name="elements">Elements that will be appended.</param>
        public static FormattedString Append(this FormattedString formattedString,
            IEnumerable<IFormattedStringElement> elements)
        {
            formattedString.Runs.AddRange(elements);
            return formattedString;
        }

        /// <summary>
        /// Appends text to an existing FormattedString instance.
        /// </summary>
        /// <param name="formattedString">FormattedString instance that will be modified.</param>
        /// <param name="text">Text that will appended.</param>
        public static FormattedString Text(this FormattedString formattedString, string text)
        {
            formattedString.Add(new TextRun(text));
            return formattedString;
        }

        /// <summary>
        /// Replaces all occurrences of a specified character or text in this FormattedString with other specified
        /// character or specified text.
        /// </summary>
        /// <param name="formattedString">FormattedString instance that will be modified.</param>
        /// <param name="substring">Text from FormattedString that will be replaced.</param>
        /// <param name="replacement">A text that will be used instead of <paramref name="substring"/>.</param>
        public static FormattedString Replace(this FormattedString formattedString, string substring,
            string replacement)
        {
            return Replace(formattedString, substring, new[] { new TextRun(replacement) });
        }

        /// <summary>
        /// Replaces all occurrences of a specified character or text in this FormattedString with other specified
        /// character or specified text.
        /// </summary>
        /// <param name="formattedString">FormattedString instance that will be modified.</param>
        /// <param name="substring">Text from FormattedString that will be replaced.</param>
        /// <param name="replacement">A text that will be used instead of <paramref name="substring"/>.</param>
        public static FormattedString Replace(this FormattedString formattedString, string substring,
            IFormattedStringElement replacement)
        {
            return Replace(formattedString, substring, new[] { replacement });
        }

        /// <summary>
        /// Replaces all occurrences of a specified character or text in this FormattedString with other specified
        /// character or specified text.
        /// </summary>
        /// <param name="formattedString">FormattedString instance that will be modified.</param>
        /// <param name="substring">Text from FormattedString that will be replaced.</param>
        /// <param name="replacement">A text that will be used instead of <paramref name="substring"/>.</param>
        public static FormattedString Replace(this FormattedString formattedString, string substring,
            IEnumerable<IFormattedStringElement> replacement)
        {
            List<IFormattedStringElement> replacementAsList = replacement.ToList();
            for (int i = 0; i < formattedString.Runs.Count; i++)
            {
                var element = formattedString.Runs[i];
                if (element is TextRun textRun && ShouldReplaceTextRun(textRun, substring))
                {
                    var result = ReplaceElement(textRun.Text, substring, replacementAsList);

                    formattedString.Runs.RemoveAt(i);
                    formattedString.Runs.InsertRange(i, result);

                    i = i - 1 + result.Count;
                }
            }

            return formattedString;
        }

        /// <summary>
        /// Add a text with bold formatting to an existing FormattedString instance.
        /// </summary>
        /// <param name="formattedString">FormattedString instance that will be modified.</param>
        /// <param name="text">Text that will appended.</param>
        public static FormattedString Bold(this FormattedString formattedString, string text)
        {
            formattedString.Add(new Bold(text));
            return formattedString;
        }

        /// <summary>
        /// Add a text with italic formatting to an existing FormattedString instance.
        /// </summary>
        /// <param name="formattedString">FormattedString instance that will be modified.</param>
        /// <param name="text">Text that will appended.</param>
        public static FormattedString Italic(this FormattedString formattedString, string text)
        {
            formattedString.Add(new Italic(text));
            return formattedString;
        }

        /// <summary>
        /// Add a line break.
        /// </summary>
        /// <param name="formattedString">FormattedString instance that will be modified.</param>
        public static FormattedString NewLine(this FormattedString formattedString)
        {
            formattedString.Add(Formatting.NewLine.Instance);
            return formattedString;
        }

        /// <summary>
        /// Add a clickable text.
        /// </summary>
        /// <param name="formattedString">FormattedString instance that will be modified.</param>
        /// <param name="text">Text that will appended.</param>
        /// <param name="command">Command that will be executed when text will be clicked.</param>
        public static FormattedString Hyperlink(this FormattedString formattedString, string text, ICommand command)
        {
            var child = new FormattedString().Text(text);
            formattedString.Add(new Hyperlink(child, command));
            return formattedString;
        }

        /// <summary>
        /// Add a clickable text.
        /// </summary>
        /// <param name="formattedString">FormattedString instance that will be modified.</param>
        /// <param name="child">FormattedString displayed in hyperlink.</param>
        /// <param name="command">Command that will be executed when text will be clicked.</param>
        public static FormattedString Hyperlink(this FormattedString formattedString, FormattedString child,
            ICommand command)
        {
            formattedString.Add(new Hyperlink(child, command));
            return formattedString;
        }

        /// <summary>
        /// Add a bullet list. All items in this list has default bullet.
        /// </summary>>
        /// <param name="formattedString">FormattedString instance that will be modified.</param>
        /// <param name="items">List of items.</param>
        public static FormattedString List(this FormattedString formattedString, IEnumerable<string> items)
        {
            return formattedString.List(items.Select(item => new[] { new TextRun(item) }));
        }

        /// <summary>
        /// Add a bullet list. All items in this list has default bullet.
        /// </summary>
        /// <param name="formattedString">FormattedString instance that will be modified.</param>
        /// <param name="items">List of items. One item cen be composed of many IFormattedStringElement. For example
        /// one item can be composed of one Bold with specified text, one TextRun with other text and one Italic
        /// with another text.</param>
        public static FormattedString List(this FormattedString formattedString,
            IEnumerable<IEnumerable<IFormattedStringElement>> items)
        {
            formattedString.Add(new BulletList(items, BulletList.DefaultBullet));
            return formattedString;
        }

        private static bool ShouldReplaceTextRun(TextRun textRun, string substring)
        {
            return textRun.GetType() == typeof(TextRun) && textRun.Text.Contains(substring);
        }

        private static IReadOnlyCollection<IFormattedStringElement> ReplaceElement(string text, string substring,
                ICollection<IFormattedStringElement> replacement)
        {
            var parts = new List<IFormattedStringElement>();
            string[] split = text.Split(new[] { substring }, System.StringSplitOptions.None);
            bool first = true;
            foreach (string value in split)
            {
                if (!first)
                {
                    parts.AddRange(replacement);
                }
                first = false;
                if (!string.IsNullOrEmpty(value))
                {
                    parts.Add(new TextRun(value));
                }
            }

            return parts;
        }
    }

    /// <summary>
    /// Element of FormattedString that presents a clickable text.
    /// </summary>
    public class Hyperlink : IFormattedStringElement
    {
        /// <summary>
        /// FormattedString displayed in hyperlink.
        /// </summary>
        public IReadOnlyList<IFormattedStringElement> Children { get; }

        /// <summary>
        /// Command that will be executed when text will be clicked.
        /// </summary>
        public ICommand Command { get; }

        /// <summary>
        /// Creates a new instance of <see cref="Hyperlink"/>.
        /// </summary>
        /// <param name="children">FormattedString displayed in hyperlink.</param>
        /// <param name="command">Command that will be executed when text will be clicked.</param>
        public Hyperlink(IEnumerable<IFormattedStringElement> children, ICommand command)
        {
            Precondition.IsNotNull(children, nameof(children));
            Children = children.ToList();
            Command = command;
        }

        /// <inheritdoc/>
        public T Accept<T>(IFormattedStringElementVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }

    /// <summary>
    /// Element that displayes text with bold style.
    /// </summary>
    public class Bold : TextRun
    {
        /// <summary>
        /// Creates a new instance of <see cref="Bold"/>>.
        /// </summary>
        public Bold(string text) : base(text)
        { }

        /// <inheritdoc/>
        public override T Accept<T>(IFormattedStringElementVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }

    /// <summary>
    /// Contains collection of formatted elements.
    /// </summary>
    public class FormattedString : IEnumerable<IFormattedStringElement>
    {
        /// <summary>
        /// Contains formatted elements.
        /// </summary>
        public IList<IFormattedStringElement> Runs { get; }

        /// <summary>
        /// Creates a new instance of <see cref="FormattedString"/>.
        /// </summary>
        public FormattedString()
        {
            Runs = new List<IFormattedStringElement>();
        }

        /// <summary>
        /// Adds a formatted element to collection.
        /// </summary>
        /// <param name="run">Element that will be added.</param>
        public void Add(IFormattedStringElement run)
        {
            Runs.Add(run);
        }

        /// <inheritdoc/>
        public IEnumerator<IFormattedStringElement> GetEnumerator()
        {
            return Runs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Implicit conversion of string to <see cref="FormattedString"/>.
        /// </summary>
        public static implicit operator FormattedString(string text)
        {
            return new FormattedString { new TextRun(text) };
        }
    }

    /// <summary>
    /// Element that displayes text with italic style.
    /// </summary>
    public class Italic : TextRun
    {
        /// <summary>
        /// Creates a new instance of <see cref="Italic"/>.
        /// </summary>
        public Italic(string text) : base(text)
        { }

        /// <inheritdoc/>
        public override T Accept<T>(IFormattedStringElementVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }

    /// <summary>
    /// Element that displayes text without setting any styles.
    /// </summary>
    public class TextRun : IFormattedStringElement
    {
        /// <summary>
        /// Text of this TextRun.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Creates a new instance of <see cref="TextRun"/>>.
        /// </summary>
        /// <param name="text">Text of this TextRun.</param>
        public TextRun(string text)
        {
            Text = text;
        }

        /// <inheritdoc/>
        public virtual T Accept<T>(IFormattedStringElementVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (GetType() != obj.GetType())
            {
                return false;
            }
            var other = (TextRun) obj;
            return Equals(Text, other.Text);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return GetType().GetHashCode() + 31 * (Text?.GetHashCode() ?? 0);
        }
    }
}
