/*
 * Writes one XLIFF file per language listed in the translation model. For each language,
 * XliffCreator builds the tree, the file name is built from the project name, the language name
 * and the locale and resolved against the given directory by the file service, and XmlSerializer
 * writes the tree to a new stream from that service.
 */
using Jaldanex.Guide.Studio.Language.Model;
using Jaldanex.Guide.Utilities;
using System.IO;
using System.Xml.Serialization;

namespace Jaldanex.Guide.Studio.Language.Xliff
{
    public class XliffExporter
    {
        private readonly IFileService _fileService;

        public XliffExporter(IFileService fileService)
        {
            _fileService = fileService;
        }

        public void Export(TranslationModel translation, string path)
        {
            foreach (LanguageInfo languageInfo in translation.Languages)
            {
                ExportXliffForLanguage(translation, path, languageInfo);
            }
        }

        private void ExportXliffForLanguage(TranslationModel translation, string path, LanguageInfo languageInfo)
        {
            xliff theXliff = CreateXliff(translation, languageInfo);
            string fileName = CreateFilePath(translation, path, languageInfo);
            WriteXliff(fileName, theXliff);
        }

        private xliff CreateXliff(TranslationModel translation, LanguageInfo languageInfo)
        {
            var creator = new XliffCreator(translation);
            xliff theXliff = creator.CreateXliff(languageInfo);
            return theXliff;
        }

        private string CreateFilePath(TranslationModel translation, string path, LanguageInfo languageInfo)
        {
            string fileName = CreateFileName(translation, languageInfo);
            return _fileService.ToAbsolutePath(path, fileName);
        }

        private void WriteXliff(string finalFileName, xliff theXliff)
        {
            var serializer = new XmlSerializer(theXliff.GetType());

            // The using block disposes the stream even when Serialize throws, so the file handle
            // is released.
            using (Stream filestream = _fileService.CreateNewFileStream(finalFileName))
            {
                serializer.Serialize(filestream, theXliff);
            }
        }

        private string CreateFileName(TranslationModel translation, LanguageInfo languageInfo)
        {
            // A null language gives an empty file name.
            if (languageInfo == null) { return string.Empty; }
            string projectNamePart = _fileService.RemoveInvalidCharactersFromPath(translation.ProjectName);
            string languageNamePart = _fileService.RemoveInvalidCharactersFromPath(languageInfo.Name);
            // Example: project "Demo", language name "German" and locale "de-DE" give
            // "Demo_German_de-DE.xliff". Only the two name parts are stripped of invalid path
            // characters; the locale is used as is.
            return $"{projectNamePart}_{languageNamePart}_{languageInfo.Locale}.xliff";
        }
    }
}
