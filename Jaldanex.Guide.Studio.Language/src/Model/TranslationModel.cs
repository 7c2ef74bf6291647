using Jaldanex.Guide.Studio.ObjectDatabase;
using System;
using System.Collections.Generic;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Language.Model
{
    /// <summary>
    /// The translation model exchange format.
    /// </summary>
    public class TranslationModel
    {
        /// <summary>
        /// Gets or sets the date of the export.
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// Gets or sets the ID of the project.
        /// </summary>
        /// <value>The ID of the project.</value>
        public ObjectId ProjectId { get; set; }

        /// <summary>
        /// Gets or sets the name of the tool that dumped this xml.
        /// </summary>
        public string ToolName { get; set; }

        /// <summary>
        /// Gets or sets the version of the tool that dumped this xml.
        /// </summary>
        public ApplicationVersion ToolVersion { get; set; }

        /// <summary>
        /// Gets or sets the language that is assumed as master language.
        /// </summary>
        public LanguageInfo MasterLanguage { get; set; }

        /// <summary>
        /// Gets or sets the languages that are exported.
        /// </summary>
        public IList<LanguageInfo> Languages { get; set; }

        /// <summary>
        /// Gets or sets the translatable items that are exported.
        /// </summary>
        public IList<TranslationItem> TranslationItems { get; set; }

        /// <summary>
        /// Gets or sets the name of the project.
        /// </summary>
        public string ProjectName { get; set; }

    }
}
