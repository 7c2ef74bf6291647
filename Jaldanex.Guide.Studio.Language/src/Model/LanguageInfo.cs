using Jaldanex.Guide.Studio.ObjectDatabase;

namespace Jaldanex.Guide.Studio.Language.Model
{
    /// <summary>
    /// Language info.
    /// </summary>
    public class LanguageInfo
    {
        /// <summary>
        /// Gets or sets the ID of the language.
        /// </summary>
        public ObjectId LanguageId { get; set; }

        /// <summary>
        /// Gets or sets the locale with RFC 3066 language code.
        /// </summary>
        public string Locale { get; set; }

        /// <summary>
        /// Gets or sets the name of the language.
        /// </summary>
        public string Name { get; set; }
        
        public string FileName { get; set; }
    }
}
