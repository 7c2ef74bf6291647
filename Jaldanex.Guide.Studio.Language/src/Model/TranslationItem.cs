using Jaldanex.Guide.Studio.ObjectDatabase;
using System.Collections.Generic;

namespace Jaldanex.Guide.Studio.Language.Model
{
    /// <summary>
    /// Translation item for a specific translatable.
    /// </summary>
    public class TranslationItem
    {
        private readonly IDictionary<LanguageInfo, TranslationContent> _translationContentByLanguage = new Dictionary<LanguageInfo, TranslationContent>();

        /// <summary>
        /// Gets or sets the id of the translated element.
        /// </summary>
        /// <value>The id.</value>
        public ObjectId Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the translation item.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the note for this translation item.
        /// </summary>
        /// <value>The note.</value>
        public string Note { get; set; }

        /// <summary>
        /// Gets or sets all translated matters per language.
        /// </summary>
        /// <param name="key">The language.</param>
        public TranslationContent this[LanguageInfo key]
        {
            get
            {
                return _translationContentByLanguage.TryGetValue(key, out var language) ? language : null;
            }

            set
            {
                _translationContentByLanguage[key] = value;
            }
        }
    }
}
