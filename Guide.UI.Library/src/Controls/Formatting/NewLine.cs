/*
 * A private constructor leaves Instance as the only line-break object, and equality and hashing
 * ignore identity, so every comparison between line breaks succeeds.
 */
namespace Jaldanex.Guide.Ui.Controls.Formatting
{
    /// <summary>
    /// Represents a new line in the input text.
    /// </summary>
    public class NewLine : IFormattedStringElement
    {
        /// <summary>
        /// Stores the only instance of this NewLine class.
        /// </summary>
        public static readonly NewLine Instance = new NewLine();

        /// <summary>
        /// Prevents the creation of a new NewLine instance.
        /// </summary>
        private NewLine()
        {
        }

        /// <summary>
        /// Allows the visitor to visit this element.
        /// </summary>
        /// <typeparam name="T">The result type of the visit of this element.</typeparam>
        /// <param name="visitor">The visitor to visit this element.</param>
        /// <returns>The visit result.</returns>
        public T Accept<T>(IFormattedStringElementVisitor<T> visitor)
        {
            // Passing this selects the visitor's NewLine overload at compile time, so the result
            // is whatever that overload returns; nothing else happens here.
            return visitor.Visit(this);
        }

        /// <summary>
        /// Determines whether a given object is the same as this NewLine instance.
        /// </summary>
        /// <param name="obj">The object to check.</param>
        /// <returns>True, if the object is a NewLine instance, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Equality depends only on the runtime type, so Instance equals any NewLine object,
            // while null gives false because the is test fails on null.
            return obj is NewLine;
        }

        /// <summary>
        /// Returns the hash code of this NewLine instance.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Every NewLine equals every other, so all must share one hash code to stay consistent
            // with Equals; a constant 0 meets that rule.
            return 0;
        }
    }
}
