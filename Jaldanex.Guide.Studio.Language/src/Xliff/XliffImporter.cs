/*
 * Reads XLIFF files into the translation model's TranslationItems. Import resets the item list and
 * logs an empty file set or names with a wrong extension. It then handles each remaining file:
 * ReadXliff deserializes it, a validator bound to that file checks the document, and on success
 * plain trans-units and then groups become items for the file's target language. The private
 * helpers share the logger, extractor, evaluator and current validator through fields set by
 * Import and ImportFile, so they only work after those calls.
 */
using Jaldanex.Guide.Studio.Language.ImportExport;
using Jaldanex.Guide.Studio.Language.Model;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Utilities;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Jaldanex.Guide.Studio.Language.Xliff
{
    public class XliffImporter
    {
        private readonly IFileService _fileService;
        private XliffEvaluator _xliffEvaluator;
        private XliffImporterLogger _xliffImporterLogger;
        private XliffDataExtractor _xliffDataExtractor;
        /// <summary>
        /// Replaced for each file, because it carries that file's name into every log message.
        /// </summary>
        private XliffValidator _xliffValidator;

        /// <summary>
        /// Initializes a new instance of the <see cref="XliffImporter"/> class.
        /// </summary>
        /// <param name="fileService">The file service implementation</param>
        public XliffImporter(IFileService fileService)
        {
            _fileService = fileService;
        }

        /// <summary>
        /// Reads translation items from given files
        /// </summary>
        /// <param name="translation">All translations</param>
        /// <param name="filesToImport">files to import translations from</param>
        /// <param name="importLogger">translation import logger</param>
        public void Import(TranslationModel translation, IReadOnlyCollection<string> filesToImport, ILanguageImportLogger importLogger)
        {
            Precondition.IsNotNull(translation, nameof(translation));
            Precondition.IsNotNull(filesToImport, nameof(filesToImport));
            Precondition.IsNotNull(importLogger, nameof(importLogger));

            _xliffImporterLogger = new XliffImporterLogger(importLogger);
            _xliffDataExtractor = new XliffDataExtractor();
            _xliffEvaluator = new XliffEvaluator();

            // Items already in the model are discarded; afterwards the list holds only what this
            // call imports, possibly nothing.
            translation.TranslationItems = new List<TranslationItem>();

            // An empty set is logged once with an empty file name and nothing is imported.
            if (_xliffEvaluator.IsNoFileToImport(filesToImport))
            {
                _xliffImporterLogger.LogInvalidFileToImport(string.Empty);
                return;
            }

            IEnumerable<string> fileNameWithValidExtensions = _xliffDataExtractor.GetFilesWithValidNamesToImport(filesToImport);

            // Except acts as a set difference, so a rejected name listed twice is logged once.
            IEnumerable<string> invalidFileNames = filesToImport.Except(fileNameWithValidExtensions);
            _xliffImporterLogger.LogInvalidFiles(invalidFileNames);

            ImportFiles(fileNameWithValidExtensions, translation);
        }

        private void ImportFiles(IEnumerable<string> fileNames, TranslationModel translation)
        {

            foreach (string fileName in fileNames)
            {
                ImportFile(fileName, translation);
            }
        }

        private void ImportFile(string fileName, TranslationModel translation)
        {
            // Null means reading or parsing failed and was already logged; ValidateXliff then
            // returns false without logging again.
            xliff theXliff = ReadXliff(fileName);
            _xliffValidator = new XliffValidator(_xliffEvaluator, _xliffDataExtractor, _xliffImporterLogger, fileName, translation);

            if (!_xliffValidator.ValidateXliff(theXliff))
            {
                return;
            }

            file theFile = _xliffDataExtractor.GetTheFileFromXliff(theXliff);
            ObjectId targetLanguageId = _xliffDataExtractor.GetTargetLanguageId(theFile);
            LanguageInfo languageInfo = _xliffDataExtractor.GetLanguageInfoForTarget(translation, targetLanguageId);
            // Records on the returned language info which file supplied its translations.
            languageInfo.FileName = fileName;
            XliffGroupParameter xliffGroupParameter = new XliffGroupParameter(translation, theFile, languageInfo);

            // Plain trans-units are added before groups, so their items come first in the list.
            SetTranslationUnitItems(fileName, xliffGroupParameter);
            SetTranslationUnitItemsGroup(fileName, xliffGroupParameter);
        }

        private void AddTranslationItem(XliffGroupParameter xliffGroupParameter, transunit transUnit, string fileName)
        {
            // ValidateTranslationUnit has already checked this id with ObjectId.IsIdValid before
            // the unit gets here.
            ObjectId id = new ObjectId(transUnit.id);

            note note = _xliffDataExtractor.GetNoteFromItems(transUnit.Items);
            TranslationItem translationItem = CreateTranslationItem(fileName, transUnit, id, note, xliffGroupParameter);
            xliffGroupParameter.TranslationModel.TranslationItems.Add(translationItem);
        }

        private TranslationItem CreateTranslationItem(string fileName, transunit transUnit, ObjectId id, note note, XliffGroupParameter xliffGroupParameter)
        {
            // A missing note becomes an empty string rather than null.
            TranslationItem translationItem = new TranslationItem { Id = id, Name = transUnit.resname, Note = note == null ? string.Empty : note.Value };

            Segment segment = CreateSegment(fileName, transUnit);
            translationItem[xliffGroupParameter.LanguageInfo] = segment;

            return translationItem;
        }

        private Segment CreateSegment(string fileName, transunit transUnit)
        {
            // A target with text both in itself and in its children is logged, but the segment is
            // still built from the extracted text.
            _xliffValidator.ValidateTargetText(transUnit, fileName);

            string targetText = _xliffDataExtractor.GetTargetText(transUnit);
            Segment segment = CreateSegment(targetText);
            return segment;
        }

        private Segment CreateSegment(string targetText)
        {
            return new Segment { Value = targetText };
        }

        private void SetTranslationUnitItemsGroup(string fileName, XliffGroupParameter xliffGroupParameter)
        {
            IEnumerable<group> groupUnits = _xliffDataExtractor.GetTransUnitGroups(xliffGroupParameter.TheFile);

            foreach (group groupUnit in groupUnits)
            {
                // Groups whose id doesn't give an object ID are logged and skipped.
                if (_xliffValidator.ValidateGroupId(groupUnit, fileName))
                {
                    AddTranslationItemFromGroup(fileName, xliffGroupParameter, groupUnit);
                }
            }
        }

        private void AddTranslationItemFromGroup(string fileName, XliffGroupParameter xliffGroupParameter, group groupUnit)
        {
            ObjectId id = _xliffDataExtractor.CreateObjectId(groupUnit.id);

            note note = _xliffDataExtractor.GetNoteFromItems(groupUnit.note);
            TranslationItem translationItem = new TranslationItem { Id = id, Name = groupUnit.resname, Note = note == null ? string.Empty : note.Value };

            IEnumerable<transunit> translationUnits = _xliffDataExtractor.GetTranslationUnitsFromGroup(groupUnit);

            SegmentList segmentList = new SegmentList { Segments = new List<Segment>() };

            // Zero-based and advanced for every unit checked, so the first unit must carry the ID
            // built from index 0, the second from index 1, and so on.
            int i = 0;
            foreach (transunit translationUnit in translationUnits)
            {
                if (!_xliffValidator.ValidateTranslationUnitInGroup(xliffGroupParameter, translationUnit, translationItem, i++))
                {
                    // One bad unit drops the whole group: the item is never added, and segments
                    // already built for it are lost.
                    return;
                }

                Segment segment = CreateSegment(fileName, translationUnit);
                segmentList.Segments.Add(segment);
            }

            // A group item holds a SegmentList with one segment per unit in file order, whereas a
            // plain unit's item holds a single Segment.
            translationItem[xliffGroupParameter.LanguageInfo] = segmentList;

            xliffGroupParameter.TranslationModel.TranslationItems.Add(translationItem);
        }

        private void SetTranslationUnitItems(string fileName, XliffGroupParameter xliffGroupParameter)
        {
            IEnumerable<transunit> translationUnits = _xliffDataExtractor.GetTranslationUnits(xliffGroupParameter.TheFile);

            foreach (transunit translationUnit in translationUnits)
            {
                if (_xliffValidator.ValidateTranslationUnit(xliffGroupParameter.TheFile, xliffGroupParameter.LanguageInfo, translationUnit))
                {
                    AddTranslationItem(xliffGroupParameter, translationUnit, fileName);
                }
            }
        }

        /// <summary>
        /// Returns null when the file can't be opened or parsed, after logging which of the two
        /// happened.
        /// </summary>
        private xliff ReadXliff(string fileName)
        {
            xliff theXliff = null;
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(xliff));
            try
            {
                // Opened with FileShare.None; an IOException from opening is logged as a file that
                // can't be imported.
                using (Stream stream = _fileService.OpenExistingFileStream(fileName, FileAccess.Read, FileShare.None))
                {
                    try
                    {
                        theXliff = (xliff)xmlSerializer.Deserialize(stream);
                    }
                    catch (System.Exception exception)
                    {
                        // Any deserialization error counts as a format problem and leaves theXliff
                        // null; only the exception message reaches the log.
                        _xliffImporterLogger.LogInvalidFileFormat(fileName, exception.Message);
                    }
                }
            }
            catch (IOException exception)
            {
                _xliffImporterLogger.LogInvalidFileToImport(fileName, exception.Message);
            }
            return theXliff;
        }

    }
}
