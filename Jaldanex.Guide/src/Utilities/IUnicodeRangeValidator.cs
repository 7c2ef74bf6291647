namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Validates given unicode rage as per Unicode Standard.
    /// </summary>
    public interface IUnicodeRangeValidator
    {
        /// <summary>
        /// Validates the given unicode rage as per Unicode Standard.
        /// </summary>
        /// <param name="unicodeRange">The unicode range to validate.</param>
        /// <returns>True if the range is valid.</returns>
        bool Validate(string unicodeRange);
    }
}
