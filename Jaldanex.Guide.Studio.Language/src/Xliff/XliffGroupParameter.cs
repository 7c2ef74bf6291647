using Jaldanex.Guide.Studio.Language.Model;

namespace Jaldanex.Guide.Studio.Language.Xliff
{
    /// <summary>
    /// What the import of one xliff file hands on to its units and groups.
    /// </summary>
    public class XliffGroupParameter
    {
        public XliffGroupParameter(TranslationModel translationModel, file theFile, LanguageInfo languageInfo)
        {
            TranslationModel = translationModel;
            TheFile = theFile;
            LanguageInfo = languageInfo;
        }

        public TranslationModel TranslationModel { get; }

        public file TheFile { get; }

        public LanguageInfo LanguageInfo { get; }
    }
}
