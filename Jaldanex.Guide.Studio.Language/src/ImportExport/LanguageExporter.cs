/*
 * Exports the project's language-dependent datapool items into a TranslationModel and passes it to
 * a format object that writes it to a path. An item qualifies when its value is an element holding
 * language variant values and the resolved type name of those values has a registered translator.
 * Each qualifying item becomes a TranslationItem. It holds one content per cached language,
 * produced by that translator, and a note naming the views and templates that use it. A single
 * DatapoolReferencingVisitor is shared by all items, so the project is scanned for property
 * containers only once.
 */
namespace Jaldanex.Guide.Studio.Language.ImportExport
{
    using System.Collections.Generic;
    using System.Linq;
    using Jaldanex.Guide.Studio.Language.Model;
    using Jaldanex.Guide.Studio.Model.Elements;
    using Jaldanex.Guide.Studio.Model.Elements.Datapool;
    using Jaldanex.Guide.Studio.Model.Elements.Value;
    using Jaldanex.Guide.Utilities;

    internal class LanguageExporter
    {
        private readonly IDictionary<string, ITranslatable> _translatorsByType;
        private readonly IProjectContext _projectContext;

        public LanguageExporter(IDictionary<string, ITranslatable> translatorsByType, IProjectContext projectContext)
        {
            _translatorsByType = translatorsByType;
            _projectContext = projectContext;
        }

        public void Export(
            IEnumerable<ILanguage> exportLanguages,
            string path,
            ILanguageImportExport languageImportExportFormat)
        {
            Precondition.IsNotNull(exportLanguages, "exportLanguages");
            Precondition.IsNotNull(path, "path");
            Precondition.IsNotNull(languageImportExportFormat, "languageImportExportFormat");

            // If the project is null, the model here is null and is still handed to the format's
            // Export.
            TranslationModel translationModel = ExportToTranslationModel(exportLanguages.ToList());
            languageImportExportFormat.Export(translationModel, path);
        }

        /// <summary>
        /// A null translator yields null content instead of being called.
        /// </summary>
        private static TranslationContent Export(ModelValue modelValueForLanguage, ITranslatable translator)
        {
            if (translator == null)
            {
                return null;
            }

            return translator.ExportData(modelValueForLanguage);
        }

        private TranslationItem CreateTranslationItem(IDpItem datapoolItem)
        {
            if (datapoolItem == null)
            {
                return null;
            }

            // Items that are not language items give null, and these are filtered out when the
            // list is built.
            if (!datapoolItem.IsLanguageDpItem())
            {
                return null;
            }

            var item = new TranslationItem
            {
                Id = datapoolItem.Id,
                Name = datapoolItem.Name,
                Note = string.Empty
            };

            return item;
        }

        private TranslationModel ExportToTranslationModel(List<ILanguage> toBeExportedLanguages)
        {
            IProject project = _projectContext.Project;
            if (project == null)
            {
                return null;
            }

            // The builder supplies both the language cache and the model; the translation items
            // are assigned to the model afterwards.
            var builder = new TranslationModelBuilder(_projectContext, toBeExportedLanguages);
            LanguageCache languageCache = builder.LanguageCache;
            TranslationModel translationModel = builder.TranslationModel;

            SetTranslationItemsForTranslationModel(translationModel, languageCache);

            return translationModel;
        }

        private void SetTranslationItemsForTranslationModel(TranslationModel translationModel, LanguageCache languageCache)
        {
            IEnumerable<IDpItem> languageDpItems = LanguageDatapoolItemsWithTranslators();
            // One visitor is created here and reused for every item, so its container list is
            // built once per export.
            var visitor = new DatapoolReferencingVisitor(_projectContext);
            translationModel.TranslationItems = languageDpItems
                .Select(
                    datapoolItem => CreateTranslationItemForDatapoolItem(languageCache, datapoolItem, visitor))
                .Where(translationItem => translationItem != null)
                .ToList();
        }

        private TranslationItem CreateTranslationItemForDatapoolItem(LanguageCache languageCache, IDpItem datapoolItem, DatapoolReferencingVisitor visitor)
        {
            TranslationItem translationItem = CreateTranslationItem(datapoolItem);
            if (translationItem == null)
            {
                return null;
            }

            IVariantValues<LanguageTag> languageValues = GetLanguageValuesForDpItem(datapoolItem);

            // The dictionary indexer throws on an unknown type name. Items reaching this point
            // come through HasTranslator, which checked the same key.
            SetTranslationContentsForTranslationItem(
                translationItem,
                languageValues,
                languageCache,
                _translatorsByType[languageValues.ResolveType(_projectContext).Name]);
            translationItem.Note = GetUsageNoteForDpItem(datapoolItem, visitor);

            return translationItem;
        }

        private string GetUsageNoteForDpItem(IDpItem datapoolItem, DatapoolReferencingVisitor visitor)
        {
            IEnumerable<string> viewNamesWhereDpItemIsUsed = GetViewAndTemplateNamesWhereDpItemIsUsed(datapoolItem, visitor);
            // For example, use in views Main and Menu gives "Used here:Main,Menu", and no use
            // gives "Used here:". A name can repeat if a view holds several linking widgets.
            return string.Format("Used here:{0}", string.Join(",", viewNamesWhereDpItemIsUsed));
        }

        private IEnumerable<string> GetViewAndTemplateNamesWhereDpItemIsUsed(IDpItem datapoolItem, DatapoolReferencingVisitor visitor)
        {
            IEnumerable<INamedModelElement> views = visitor.GetViewsAndTemplatesWhereDpItemIsUsed(datapoolItem);
            return views.Select(widget => widget.Name);
        }

        private IEnumerable<IDpItem> LanguageDatapoolItemsWithTranslators()
        {
            IEnumerable<IDpItem> languageDpItems = _projectContext.Project.GetAllVariantDpItems<LanguageTag>();
            // Filtered lazily. Items whose value is not a language variant element resolve to a
            // null type name and are dropped.
            return languageDpItems.Where(HasTranslator);
        }

        private bool HasTranslator(IDpItem datapoolItem)
        {
            string languagesValuesTypeName = GetLanguagesValuesTypeName(datapoolItem);
            if (languagesValuesTypeName == null)
            {
                return false;
            }

            return _translatorsByType.ContainsKey(languagesValuesTypeName);
        }

        private string GetLanguagesValuesTypeName(IDpItem datapoolItem)
        {
            TypeSystem.IType languagesValuesType = GetLanguagesValuesType(datapoolItem);
            if (languagesValuesType == null)
            {
                return null;
            }

            return languagesValuesType.Name;
        }

        private TypeSystem.IType GetLanguagesValuesType(IDpItem datapoolItem)
        {
            IVariantValues<LanguageTag> languageValues = GetLanguageValuesForDpItem(datapoolItem);
            if (languageValues == null)
            {
                return null;
            }

            return languageValues.ResolveType(_projectContext);
        }

        private IVariantValues<LanguageTag> GetLanguageValuesForDpItem(IDpItem datapoolItem)
        {
            // Null when the value is not an ElementModelValue or its element does not hold
            // language variant values.
            return (datapoolItem.Value as ElementModelValue)?.Element as IVariantValues<LanguageTag>;
        }

        private void SetTranslationContentsForTranslationItem(TranslationItem translationItem, IVariantValues<LanguageTag> languageValues, LanguageCache languageCache, ITranslatable translator)
        {
            // The cache includes the master language as well as the exported ones, so content is
            // produced for both.
            foreach (KeyValuePair<ILanguage, LanguageInfo> exportedLanguageInfo in languageCache.LanguageInfosByLanguage())
            {
                translationItem[exportedLanguageInfo.Value] = GetContentForLanguage(exportedLanguageInfo.Key, languageValues, translator);
            }
        }

        private TranslationContent GetContentForLanguage(ILanguage modelLanguage, IVariantValues<LanguageTag> languageValues, ITranslatable translator)
        {
            // Matches variants by language id. First throws if the values have no entry for a
            // cached language.
            ModelValue valueForLanguage = languageValues.Values.First(lang => lang.Variant.Id.Equals(modelLanguage.Id)).Value;
            TranslationContent translationContent = Export(valueForLanguage, translator);
            return translationContent;
        }
    }
}
