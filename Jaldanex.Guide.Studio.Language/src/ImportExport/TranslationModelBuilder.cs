/*
 * Creates a TranslationModel pre-filled with header data and a language list for a project. The
 * constructor does all the work. It builds a LanguageCache from the project's default language and
 * the given languages. It then copies the metadata, the master language and the language infos
 * from that cache into the model, which callers read afterwards.
 */
using Jaldanex.Guide.Studio.Language.Model;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Studio.Language.ImportExport
{
    internal class TranslationModelBuilder
    {
        /// <summary>
        /// Written into every model as its ToolName.
        /// </summary>
        internal const string TOOL_NAME = "EB GUIDE Studio";

        public LanguageCache LanguageCache { get; }
        public TranslationModel TranslationModel { get; }
        
        public TranslationModelBuilder(IProjectContext ctx, IEnumerable<ILanguage> exportLanguages)
        {
            TranslationModel = new TranslationModel();
            LanguageCache = new LanguageCache(ctx.Project.GetDefaultLanguage(), exportLanguages.ToList());

            SetGenericMetaData(ctx);
            SetMasterLanguage(LanguageCache.GetMasterLanguageInfo());
            SetExportedLanguages(LanguageCache.GetExportedLanguageInfos());
        }

        private void SetGenericMetaData(IProjectContext projectContext)
        {
            var project = projectContext.Project;

            // Local time at construction, not UTC.
            TranslationModel.CreateDate = DateTime.Now;
            TranslationModel.ProjectId = project.Id;
            TranslationModel.ProjectName = projectContext.Name;
            TranslationModel.ToolName = TOOL_NAME;
            TranslationModel.ToolVersion = ApplicationVersion.GetCurrentApplicationVersion();
        }

        private void SetExportedLanguages(IEnumerable<LanguageInfo> languages)
        {
            TranslationModel.Languages = languages.ToList();
        }

        private void SetMasterLanguage(LanguageInfo language)
        {
            TranslationModel.MasterLanguage = language;
        }
    }
}
