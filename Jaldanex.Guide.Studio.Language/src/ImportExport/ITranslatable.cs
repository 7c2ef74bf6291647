using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Language.Model;

namespace Jaldanex.Guide.Studio.Language.ImportExport
{
    /// <summary>
    /// Maps a model value to a translation content and vice versa.
    /// </summary>
    public interface ITranslatable
    {
        /// <summary>
        /// Map a model value to a translation content.
        /// </summary>
        /// <param name="modelValue">The model value.</param>
        /// <returns>The translation content.</returns>
        TranslationContent ExportData(ModelValue modelValue);

        /// <summary>
        /// Map a translation content to a model content.
        /// </summary>
        /// <param name="translationContent">The translation content.</param>
        /// <param name="modelValue">The model value.</param>
        /// <returns>The model value.</returns>
        ModelValue ImportData(IProjectContext projectContext, TranslationContent translationContent, ModelValue modelValue);
    }


    public interface ITranslatorExportMetadata
    {
        string TypeName { get; }
    }
}
