/*
 * Reads values back from a deserialized XLIFF tree laid out the way the creator writes it. A
 * caller takes the first file, reads the target language id from the metadata prop-group, turns it
 * into an ObjectId and then into the model's LanguageInfo, and reads the project id from the
 * metadata group's id. Translatable groups and top-level trans-units are then walked, and target
 * text is taken from the unit's text or its child nodes. The methods hold no state; each one is a
 * query that callers chain.
 */
using Jaldanex.Guide.Studio.Language.Model;
using Jaldanex.Guide.Studio.ObjectDatabase;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Jaldanex.Guide.Studio.Language.Xliff
{
    public class XliffDataExtractor
    {
        public file GetTheFileFromXliff(xliff theXliff)
        {
            // Only the first file element is used; the result is null when there are none.
            return theXliff.file?.FirstOrDefault();
        }

        public ObjectId GetTargetLanguageId(file theFile)
        {
            string targetLanguageIdString = GetTargetLanguageIdString(theFile);
            return CreateObjectId(targetLanguageIdString);
        }

        public LanguageInfo GetLanguageInfoForTarget(TranslationModel translation, ObjectId targetLanguageId)
        {
            // Matches on LanguageId and returns null when no language in the model has that id.
            return translation.Languages.FirstOrDefault(language => language.LanguageId.Equals(targetLanguageId));
        }

        public IEnumerable<string> GetFilesWithValidNamesToImport(IReadOnlyCollection<string> filesToImport)
        {
            return filesToImport.Where(IsValidXliffFileName);
        }

        private bool IsValidXliffFileName(string fileName)
        {
            // The suffix check is case-sensitive, so a name ending in ".XLIFF" is filtered out.
            return !string.IsNullOrWhiteSpace(fileName) && fileName.EndsWith(".xliff");
        }

        public string GetProjectId(file theFile)
        {
            group metadataGroup = GetGroupWithPropGroupWithName(theFile.body, XliffConstants.PropGroupNameMetadata);
            // Returns an empty string when no group carries the metadata prop-group.
            return metadataGroup != null ? metadataGroup.id : string.Empty;
        }

        public note GetNoteFromItems(object[] items)
        {
            return items?.FirstOrDefault(transNote => transNote is note) as note;
        }

        public string GetTargetText(transunit transUnit)
        {
            target target = transUnit.target;
            string texts = GetTargetMessage(target);
            // FirstOrDefault on a null or empty Text gives null, and in that case the text is
            // built from the target's child nodes.
            return texts ?? GetTargetChildrenMessage(target);
        }

        private string GetTargetChildrenMessage(target target)
        {
            var targetCreator = new TargetTextCreator();
            return targetCreator.GetTextFromChildrenNodes(target);
        }

        public string GetTargetMessage(target target)
        {
            return target.Text?.FirstOrDefault();
        }

        public IEnumerable<transunit> GetTranslationUnitsFromGroup(group groupUnit)
        {
            return groupUnit.Items != null ? groupUnit.Items.OfType<transunit>() : new List<transunit>();
        }

        public IEnumerable<group> GetTransUnitGroups(file theFile)
        {
            IEnumerable<group> groups = theFile.body.OfType<group>();
            // Groups default to translate=yes, so this only removes groups marked no, such as the
            // metadata group the creator writes.
            return groups.Where(transUnitGroup => transUnitGroup.translate != AttrType_YesNo.no);
        }

        public IEnumerable<transunit> GetTranslationUnits(file theFile)
        {
            // Only top-level trans-units, which the creator writes for single-segment items. Units
            // for segment lists sit inside groups and are reached through
            // GetTranslationUnitsFromGroup.
            return theFile != null ? theFile.body.OfType<transunit>() : Enumerable.Empty<transunit>();
        }

        public string GetTargetLanguageIdString(file xliffFile)
        {
            var body = xliffFile.body;
            propgroup metadataGroup = GetPropertyGroup(body, XliffConstants.PropGroupNameMetadata);
            prop property = GetProperty(metadataGroup, XliffConstants.ProptypeTargetLanguageId);
            return property?.Value;
        }

        public propgroup GetPropertyGroup(IEnumerable<object> theBody, string name)
        {
            // Returns the first matching prop-group across all top-level groups, or null.
            return theBody.OfType<group>()
                .Select(theGroup => GetPropertyGroup(theGroup, name))
                .FirstOrDefault(propgroup => propgroup != null);
        }

        public group GetGroupWithPropGroupWithName(IEnumerable<object> theBody, string name)
        {
            IEnumerable<group> groups = theBody.OfType<group>();
            return groups.FirstOrDefault(theGroup => theGroup.propgroup != null && theGroup.propgroup.Any(propGroup => propGroup.name == name));
        }

        public propgroup GetPropertyGroup(group theGroup, string name)
        {
            return theGroup.propgroup?.FirstOrDefault(item => item.name != null && item.name.Equals(name));
        }

        public prop GetProperty(propgroup propertyGroup, string type)
        {
            if (propertyGroup == null) { return null; }
            return propertyGroup.prop?.FirstOrDefault(p => p.proptype != null && p.proptype.Equals(type));
        }

        public ObjectId CreateObjectId(string id)
        {
            // Returns null for an id that fails validation, so callers must check before looking
            // up a language.
            return ObjectId.IsIdValid(id) ? new ObjectId(id) : null;
        }
    }
}
