/*
 * Applies translated content read from files to the project's language-dependent datapool values.
 * Import first builds an empty translation model that holds all project languages and lets the
 * chosen format fill it from the files. It then walks every translation item against every
 * language that received a file. Each pair must pass a chain of checks: the datapool item exists,
 * it is language dependent, and a translator exists for its type. A failed check is logged against
 * that file and skips only that pair. Each converted value is saved through the write session on
 * its own.
 */
using Jaldanex.Guide.Studio.Language.Model;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Studio.Language.ImportExport
{
    internal class LanguageImporter
    {
        /// <summary>
        /// Keyed by translator TypeName metadata, as built by LanguageImportExportService.
        /// </summary>
        private readonly IDictionary<string, ITranslatable> _translatorsByType;
        private readonly IProjectContext _projectContext;
        private readonly ILanguageImportLogger _importLogger;

        public LanguageImporter(IDictionary<string, ITranslatable> translatorsByType, IProjectContext projectContext, ILanguageImportLogger importLogger)
        {
            _translatorsByType = translatorsByType;
            _projectContext = projectContext;
            _importLogger = importLogger;
        }

        public void Import(IWriteSession writeSession, IReadOnlyCollection<string> filesToImport, ILanguageImportExport languageImportExportFormat)
        {
            Precondition.IsNotNull(writeSession, nameof(writeSession));
            Precondition.IsNotNull(filesToImport, nameof(filesToImport));
            Precondition.IsNotNull(languageImportExportFormat, nameof(languageImportExportFormat));

            // Called before the format reads any file, so every later log call comes after it.
            _importLogger.StartImport(filesToImport);

            // Seeds the model with every project language, so the format has the full language
            // list to fill in.
            var builder = new TranslationModelBuilder(_projectContext, _projectContext.Project.Languages.Items);
            var translationModel = builder.TranslationModel;
            languageImportExportFormat.Import(translationModel, filesToImport, _importLogger);

            // Only languages that carry a FileName after reading are processed. Content for any
            // other language is never applied.
            var languages = translationModel.Languages.Where(info => !string.IsNullOrEmpty(info.FileName)).ToList();
            // ToDictionary throws ArgumentException if two datapool items share an Id.
            var idMapping = _projectContext.Project.GetAllDpItems().ToDictionary(item => item.Id, item => item);

            foreach (var translation in translationModel.TranslationItems)
            {
                var dataPoolItemToUpdate = GetDatapoolItemToUpdate(translation.Id, idMapping);

                foreach (var language in languages)
                {
                    // Null means this item has no content for this language. The pair is skipped
                    // without a log entry.
                    var translationContent = translation[language];
                    if (translationContent == null)
                    {
                        continue;
                    }

                    if (dataPoolItemToUpdate == null)
                    {
                        // Logged once per language that has content, so an unknown id present in
                        // two files gives two entries.
                        _importLogger.LogMissingDatapoolItem(language.FileName, translation);
                        continue;
                    }

                    if (!dataPoolItemToUpdate.IsLanguageDpItem())
                    {
                        _importLogger.LogDatapoolItemNotLanguageDependent(language.FileName, dataPoolItemToUpdate);
                        continue;
                    }

                    var translatable = GetTranslatorFromDatapoolItem(dataPoolItemToUpdate);
                    if (translatable == null)
                    {
                        _importLogger.LogDatapoolItemIsNotTranslatable(language.FileName, dataPoolItemToUpdate);
                        continue;
                    }

                    // The file's LanguageInfo is mapped back to a project ILanguage by Id, and
                    // from there to the item's value for that language variant.
                    var languageOfInterest = GetLanguageOfInterest(language);
                    var languageValueItem = GetLanguageValueItem(dataPoolItemToUpdate, languageOfInterest);

                    // Translators throw ArgumentException when given the wrong kind of content.
                    // Any exception is logged with its message, and the value is not saved.
                    try
                    {
                        var modelValue = translatable.ImportData(_projectContext, translationContent, languageValueItem.Value);
                        languageValueItem.Value = modelValue;
                    }
                    catch(Exception e)
                    {
                        _importLogger.LogDatapoolImportError(language.FileName, dataPoolItemToUpdate, e.Message);
                        continue;
                    }

                    // Reached only when the conversion succeeded, so each saved value already
                    // holds the imported data.
                    writeSession.SaveHierarchy(languageValueItem);
                }
            }
        }

        /// <summary>
        /// Resolves the type of the item's language variant values and looks up the translator
        /// registered under that type's Name. For example, a type named "language_string" maps to
        /// StringTranslatable. Returns null when nothing is registered.
        /// </summary>
        private ITranslatable GetTranslatorFromDatapoolItem(IDpItem dataPoolItemToUpdate)
        {
            var sourceValues = dataPoolItemToUpdate.GetVariantValues<LanguageTag>();
            var type = sourceValues.ResolveType(_projectContext);

            if (!_translatorsByType.TryGetValue(type.Name, out ITranslatable translatable))
            {
                return null;
            }

            return translatable;
        }

        /// <summary>
        /// Returns the variant value whose variant Id equals the language Id, or null when the item
        /// has none for it.
        /// </summary>
        private IVariantValueItem<LanguageTag> GetLanguageValueItem(IDpItem dataPoolItemToUpdate, ILanguage language)
        {
            var values = dataPoolItemToUpdate.GetVariantValues<LanguageTag>();
            var languageValueToUpdate = values.Values.FirstOrDefault(value => IsSameLanguageAs(value, language));
            return languageValueToUpdate;
        }

        /// <summary>
        /// Null when an id read from a file has no datapool item in the project.
        /// </summary>
        private IDpItem GetDatapoolItemToUpdate(ObjectId idOfInterest, IDictionary<ObjectId, IDpItem> datapoolIdMapping)
        {
            if (!datapoolIdMapping.TryGetValue(idOfInterest, out IDpItem dataPoolItemToUpdate))
            {
                return null;
            }

            return dataPoolItemToUpdate;
        }

        /// <summary>
        /// Null when no project language has the LanguageId read from the file.
        /// </summary>
        private ILanguage GetLanguageOfInterest(LanguageInfo languageInfo)
        {
            var languageOfInterest = _projectContext.Project.Languages.Items.FirstOrDefault(lang => LanguageMatchesLanguageInfo(lang, languageInfo));
            return languageOfInterest;
        }

        private bool IsSameLanguageAs(IVariantValueItem<LanguageTag> value, ILanguage language)
        {
            return value.Variant.Id.Equals(language.Id);
        }

        private bool LanguageMatchesLanguageInfo(ILanguage lang, LanguageInfo languageInfo)
        {
            return lang.Id.Equals(languageInfo.LanguageId);
        }
    }
}
