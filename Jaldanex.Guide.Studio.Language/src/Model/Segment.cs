namespace Jaldanex.Guide.Studio.Language.Model
{
    /// <summary>
    /// The non-empty translation of an translation item.
    /// </summary>
    public sealed class Segment : TranslationContent
    {
        /// <summary>
        /// Gets or sets the translated text.
        /// </summary>
        public string Value { get; set; }

        public override void Accept(ITranslationContentVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
