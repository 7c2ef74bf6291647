/*
 * Base for translated content; the internal constructor confines subclasses to this assembly.
 */
namespace Jaldanex.Guide.Studio.Language.Model
{
    /// <summary>
    /// Translated content.
    /// </summary>
    public abstract class TranslationContent
    {
        internal TranslationContent()
        {
        }

        public virtual void Accept(ITranslationContentVisitor visitor)
        {
        }
    }
}
