/*
 * Checks one XLIFF file against the translation model, logs the problem found and returns false so
 * the importer skips that file, unit or group. ValidateXliff covers the whole document and runs
 * once per file before anything is imported. ValidateTranslationUnit, ValidateGroupId,
 * ValidateTranslationUnitInGroup and ValidateTargetText then check single units and groups as the
 * importer walks the body. The evaluator decides what is wrong, the extractor reads values from
 * the file and the logger writes the message, with the constructor's file name and model used
 * throughout.
 */
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.Language.Model;

namespace Jaldanex.Guide.Studio.Language.Xliff
{
    public class XliffValidator
    {
        private readonly XliffEvaluator _xliffEvaluator;
        private readonly XliffDataExtractor _xliffDataExtractor;
        private readonly XliffImporterLogger _xliffImporterLogger;
        private readonly string _fileName;
        private readonly TranslationModel _translation;

        public XliffValidator(XliffEvaluator xliffEvaluator, XliffDataExtractor xliffDataExtractor, XliffImporterLogger xliffImporterLogger, string fileName, TranslationModel translation)
        {
            _xliffEvaluator = xliffEvaluator;
            _xliffDataExtractor = xliffDataExtractor;
            _xliffImporterLogger = xliffImporterLogger;
            _fileName = fileName;
            _translation = translation;
        }

        private bool ValidateProjectId(file theFile)
        {
            string projectId = _xliffDataExtractor.GetProjectId(theFile);
            if (_xliffEvaluator.HasInvalidProjectId(_translation, projectId))
            {
                // Null or empty IDs are logged as missing, other values as mismatching.
                _xliffImporterLogger.LogInvalidProjectId(_fileName, projectId);
                return false;
            }
            return true;
        }

        private bool ValidateTargetLanguageId(file theFile)
        {
            // A file with no target language ID text at all is reported as missing before any
            // parsing is tried.
            if (NotAvailableTargetLanguageId(theFile))
            {
                _xliffImporterLogger.LogInvalidTargetLanguageId(_fileName);
                return false;
            }

            ObjectId targetLanguageId = _xliffDataExtractor.GetTargetLanguageId(theFile);
            // An ID that doesn't parse is logged here and then also fails the evaluator check
            // below, so the file gets two entries and is rejected.
            if (targetLanguageId == null)
            {
                _xliffImporterLogger.LogInvalidObjectId(_fileName, _xliffDataExtractor.GetTargetLanguageIdString(theFile));
            }

            // The ID must belong to a model language whose locale equals the file's target
            // language.
            if (_xliffEvaluator.HasInvalidLanguageIdAndLocale(_translation, theFile, targetLanguageId))
            {
                string xliffTargetLanguageId = _xliffDataExtractor.GetTargetLanguageIdString(theFile);
                _xliffImporterLogger.LogInvalidLanguageIdAndLocale(theFile, _fileName, xliffTargetLanguageId);
                return false;
            }

            return true;
        }

        private bool ValidateFile(file theFile)
        {
            // Checked first because every later check reads attributes of theFile.
            if (_xliffEvaluator.IsFileNodeMissing(theFile))
            {
                _xliffImporterLogger.LogMissingFileNode(_fileName);
                return false;
            }

            if (_xliffEvaluator.HasInvalidDataType(theFile))
            {
                _xliffImporterLogger.LogInvalidDataType(theFile, _fileName);
                return false;
            }

            if (_xliffEvaluator.HasInvalidProductName(theFile, _translation))
            {
                _xliffImporterLogger.LogInvalidProductName(theFile, _fileName);
                return false;
            }

            if (_xliffEvaluator.HasInvalidProductVersion(theFile, _translation))
            {
                _xliffImporterLogger.LogInvalidProductVersion(_translation, _fileName, theFile);
                return false;
            }

            group metaDataGroup = _xliffDataExtractor.GetGroupWithPropGroupWithName(theFile.body, "metadata");
            // Without a group the extractor finds under the name metadata, the file is rejected.
            if (_xliffEvaluator.IsInvalidGroup(metaDataGroup))
            {
                _xliffImporterLogger.LogMissingMetadataGroup(_fileName);
                return false;
            }

            return true;
        }

        public bool ValidateXliff(xliff theXliff)
        {
            // ReadXliff has already logged why the document is null, so nothing more is written.
            if (theXliff == null)
            {
                return false;
            }

            if (_xliffEvaluator.HasInvalidElements(theXliff))
            {
                // Logged as a generic format problem with no detail message.
                _xliffImporterLogger.LogInvalidFileFormat(_fileName);
                return false;
            }

            // The file node must exist and match the model's tool before its language ID and
            // project ID are read.
            file theFile = _xliffDataExtractor.GetTheFileFromXliff(theXliff);
            if (!ValidateFile(theFile))
            {
                return false;
            }

            if (!ValidateTargetLanguageId(theFile))
            {
                return false;
            }

            if (!ValidateProjectId(theFile))
            {
                return false;
            }

            return true;
        }

        public bool ValidateTranslationUnitInGroup(XliffGroupParameter xliffGroupParameter, transunit transUnit,
    TranslationItem translationItem, int segmentIndex)
        {
            // The position check runs first, so a unit out of place is reported even when its
            // target is also missing.
            if (_xliffEvaluator.HasInvalidGroupTranslationId(transUnit, translationItem, segmentIndex))
            {
                _xliffImporterLogger.LogInvalidGroupTranslationUnitId(_fileName, transUnit);
                return false;
            }

            if (_xliffEvaluator.HasMissingTranslationUnitTarget(transUnit))
            {
                _xliffImporterLogger.LogMissingTranslationUnitTarget(_fileName, transUnit);
                return false;
            }

            // Compares with the file's target language, while the log names the language being
            // imported.
            if (_xliffEvaluator.HasLocaleMismatch(xliffGroupParameter.TheFile, transUnit.target))
            {
                _xliffImporterLogger.LogLocaleMismatch(_fileName, xliffGroupParameter.TheFile, xliffGroupParameter.LanguageInfo.LanguageId, transUnit.target);
                return false;
            }

            return true;
        }

        public bool ValidateTranslationUnit(file theFile, LanguageInfo languageInfo, transunit transUnit)
        {
            // The target is checked before the id, so a unit lacking both is reported only for its
            // target.
            if (_xliffEvaluator.HasMissingTranslationUnitTarget(transUnit))
            {
                _xliffImporterLogger.LogMissingTranslationUnitTarget(_fileName, transUnit);
                return false;
            }

            if (_xliffEvaluator.HasMissingTranslationUnitId(transUnit))
            {
                _xliffImporterLogger.LogMissingTranslationUnitId(_fileName, transUnit);
                return false;
            }

            // An id that ObjectId.IsIdValid rejects is logged with the raw id and the unit is
            // skipped.
            if (!ObjectId.IsIdValid(transUnit.id))
            {
                _xliffImporterLogger.LogInvalidObjectId(_fileName, transUnit.id);
                return false;
            }

            if (_xliffEvaluator.HasLocaleMismatch(theFile, transUnit.target))
            {
                _xliffImporterLogger.LogLocaleMismatch(_fileName, theFile, languageInfo.LanguageId, transUnit.target);
                return false;
            }

            return true;
        }

        private bool NotAvailableTargetLanguageId(file theFile)
        {
            return _xliffDataExtractor.GetTargetLanguageIdString(theFile) == null;
        }

        public bool ValidateTargetText(transunit transUnit, string fileName)
        {
            // Logs when text sits both in the target and in its children; returns true only when
            // it doesn't.
            string targetMessage = _xliffDataExtractor.GetTargetMessage(transUnit.target);
            bool hasInvalidTargetText = _xliffEvaluator.HasInvalidTargetText(transUnit, targetMessage);
            if (hasInvalidTargetText)
            {
                _xliffImporterLogger.LogInvalidTargetStructure(transUnit, fileName);
            }

            return !hasInvalidTargetText;
        }

        public bool ValidateGroupId(group groupUnit, string fileName)
        {
            ObjectId groupId = _xliffDataExtractor.CreateObjectId(groupUnit.id);
            // CreateObjectId yields null for an id it can't turn into an object ID, which is the
            // only way a group fails here.
            if (groupId == null)
            {
                _xliffImporterLogger.LogInvalidObjectId(fileName, groupUnit.id);
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
