/*
 * Builds one LanguageInfo (id, name, formatted locale) per language and keeps them in a dictionary
 * keyed by the language. The dictionary holds the exported languages plus the master language.
 * Lookups then return the master's info, the exported infos, or all pairs.
 */
namespace Jaldanex.Guide.Studio.Language.ImportExport
{
    using System.Collections.Generic;
    using System.Linq;
    using Jaldanex.Guide.Studio.Language.Model;
    using Jaldanex.Guide.Studio.Model.Elements;
    using Jaldanex.Guide.Studio.Model.Elements.Datapool;

    internal class LanguageCache
    {
        private readonly ILanguage _masterLanguage;
        private readonly List<ILanguage> _exportedLanguages;
        private readonly IDictionary<ILanguage, LanguageInfo> _languageInfosByLanguage;

        public LanguageCache(ILanguage masterLanguages, List<ILanguage> toBeExportedLanguages)
        {
            _masterLanguage = masterLanguages;
            _exportedLanguages = toBeExportedLanguages;

            // Union drops duplicates, so a master that is also in the export list appears only
            // once. Without this, ToDictionary would throw on the repeated key.
            List<ILanguage> languages = toBeExportedLanguages.Union(new[] { masterLanguages }).ToList();
            _languageInfosByLanguage = languages.ToDictionary(l => l, CreateLanguageInfo);
        }

        private static LanguageInfo CreateLanguageInfo(ILanguage language)
        {
            var languageInfo = new LanguageInfo
            {
                LanguageId = language.Id,
                Name = language.Name,
                Locale = language.FormatLocaleString(),
            };
            return languageInfo;
        }

        public LanguageInfo GetMasterLanguageInfo()
        {
            // Never missing, because the constructor always adds the master language.
            return _languageInfosByLanguage[_masterLanguage];
        }

        public IEnumerable<LanguageInfo> GetExportedLanguageInfos()
        {
            // The master is only included here if it is also in the export list. Contains is a
            // linear scan of that list.
            return _languageInfosByLanguage
                .Where(modelLanguage => _exportedLanguages.Contains(modelLanguage.Key))
                .Select(a => a.Value);
        }

        public IEnumerable<KeyValuePair<ILanguage, LanguageInfo>> LanguageInfosByLanguage()
        {
            // Returns the live dictionary, which also holds the master language even when it is
            // not exported.
            return _languageInfosByLanguage;
        }
    }
}
