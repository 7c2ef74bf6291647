/*
 * Holds side-effect-free predicates that the import validator uses to test a deserialized XLIFF
 * document against the open translation model. Each returns true when the checked thing is missing
 * or wrong, and none of them logs or changes state. The checks cover the file node, its attributes
 * compared with the model's tool name, version and project ID, language IDs and locales,
 * trans-unit IDs and targets, and target text found in two places.
 */
using Jaldanex.Guide.Studio.Language.Model;
using Jaldanex.Guide.Studio.ObjectDatabase;
using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Studio.Language.Xliff
{
    /// <summary>
    /// Contains evaluation methods for checking xliff validity
    /// </summary>
    public class XliffEvaluator
    {

        public bool IsFileNodeMissing(file theFile)
        {
            return theFile == null;
        }

        public bool HasInvalidDataType(file theFile)
        {
            // string.Equals is ordinal and case-sensitive, so a value differing only in case
            // counts as invalid.
            return theFile.datatype == null || !theFile.datatype.Equals("plaintext");
        }

        public bool IsNoFileToImport(IReadOnlyCollection<string> filesToImport)
        {
            return filesToImport.Count == 0;
        }

        public bool HasInvalidProductName(file file, TranslationModel translation)
        {
            return file.productname == null || !file.productname.Equals(translation.ToolName);
        }

        public bool HasInvalidElements(xliff theXliff)
        {
            // A null document, or one whose Any member is non-null, counts as invalid.
            return theXliff == null || theXliff.Any != null;
        }

        public bool IsInvalidGroup(group group)
        {
            return group == null;
        }

        public bool HasInvalidProjectId(TranslationModel translation, string projectId)
        {
            // Compared as text with the model's project ID rendered by ToString; null or empty
            // counts as invalid.
            return string.IsNullOrEmpty(projectId) || !projectId.Equals(translation.ProjectId.ToString());
        }

        public bool HasInvalidLanguageIdAndLocale(TranslationModel translation, file theFile, ObjectId targetLanguageId)
        {
            // A null ID is invalid; otherwise some model language must match both the ID and the
            // file's target locale, so a matching ID with a different locale still fails.
            return targetLanguageId == null || !translation.Languages.Any(language =>
                                                            {
                                                                return language.LanguageId.Equals(targetLanguageId) &&
                                                                       language.Locale.Equals(theFile.targetlanguage);
                                                            });
        }

        public bool HasInvalidProductVersion(file theFile, TranslationModel translation)
        {
            return theFile.productversion == null || !theFile.productversion.Equals(translation.ToolVersion.ToString());
        }

        public bool HasLocaleMismatch(file theFile, target theTarget)
        {
            // A target without a lang value is never treated as a mismatch.
            if (string.IsNullOrWhiteSpace(theTarget.lang))
            {
                return false;
            }

            return theFile.targetlanguage != theTarget.lang;
        }

        public bool HasMissingTranslationUnitId(transunit transUnit)
        {
            return transUnit.id == null;
        }

        public bool HasInvalidGroupTranslationId(transunit transUnit, TranslationItem translationItem, int segmentIndex)
        {
            // The expected ID is derived from the group item's ID and the unit's zero-based
            // position, so a unit in the wrong place fails.
            return XliffConstants.GetGroupTransItemId(translationItem.Id, segmentIndex) != transUnit.id;
        }

        public bool HasMissingTranslationUnitTarget(transunit transUnit)
        {
            return transUnit.target == null;
        }

        private bool HasInvalidTargetStructure(string targetMessage, string childrenMessage)
        {
            // Invalid only when both the target's own text and the text gathered from its child
            // nodes are non-empty.
            return !string.IsNullOrEmpty(targetMessage) && !string.IsNullOrEmpty(childrenMessage);
        }

        public bool HasInvalidTargetText(transunit transUnit, string targetText)
        {
            string childrenMessage = GetTargetChildrenMessage(transUnit.target);
            return HasInvalidTargetStructure(targetText, childrenMessage);
        }

        private string GetTargetChildrenMessage(target target)
        {
            TargetTextCreator textCreator = new TargetTextCreator();
            return textCreator.GetTextFromChildrenNodes(target);
        }
    }
}
