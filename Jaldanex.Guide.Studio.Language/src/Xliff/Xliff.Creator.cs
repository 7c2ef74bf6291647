/*
 * Builds an XLIFF 1.2 object tree for one target language from the TranslationModel passed to the
 * constructor. CreateXliff makes the root and its single file element, then FillDataStructure
 * copies the model's date, source and target locales, tool name and version, and project name onto
 * the file before building the body. The body starts with a non-translatable metadata group that
 * holds the source and target language ids and the project id, followed by one entry per
 * translation item. Items whose content is a SegmentList become a group of trans-units that pair
 * master and target segments by index, while Segment content becomes one trans-unit; the runtime
 * type of the content picks the overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Language.Model;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Language.Xliff
{
    internal class XliffCreator
    {
        private readonly TranslationModel _translationModel;

        public XliffCreator(TranslationModel translationModel)
        {
            _translationModel = translationModel;
        }

        public xliff CreateXliff(LanguageInfo languageInfo)
        {
            var theXliff = new xliff
            {
                version = AttrType_Version.Item12,
            };

            var theFile = new file
            {
                datatype = XliffConstants.FileDatatypePlaintext,
            };
            FillDataStructure(theFile, languageInfo);
            theXliff.file = new[] {theFile};
            return theXliff;
        }

        /// <summary>
        /// A null content leaves target unset, so XmlSerializer writes no target element for the
        /// unit.
        /// </summary>
        private static void SetTransUnitItemTarget(transunit transUnit, TranslationContent translationContent)
        {
            if (translationContent != null)
            {
                transUnit.target = new target {Text = GetSegmentValue(translationContent)};
            }
        }

        private static void SetTransUnitItemSource(transunit transUnit, TranslationContent translationContent)
        {
            if (translationContent != null)
            {
                transUnit.source = new source {Text = GetSegmentValue(translationContent)};
            }
        }

        /// <summary>
        /// A visitor walks the content and collects its segment strings. Null content gives an
        /// empty array, so callers that count segments see zero instead of failing.
        /// </summary>
        private static string[] GetSegmentValue(TranslationContent translationContent)
        {
            if (translationContent == null)
            {
                return new string[]{};
            }
            var visitor = new TranslationContentVisitor();
            translationContent.Accept(visitor);
            return visitor.SegmentValue.ToArray();
        }

        /// <summary>
        /// Yields an empty string when either the language or its id is missing, so the metadata
        /// prop always gets a non-null value.
        /// </summary>
        private static string GetLanguageId(LanguageInfo languageInfo)
        {
            if (languageInfo == null) { return string.Empty; }
            var languageId = languageInfo.LanguageId;
            return languageId != null ? languageId.ToString() : string.Empty;
        }

        private static void SetTargetLanguage(file file, LanguageInfo languageInfo)
        {
            if (languageInfo != null)
            {
                file.targetlanguage = languageInfo.Locale;
            }
        }

        /// <summary>
        /// Overwrites Items with a single note, so call this after anything else that fills Items.
        /// </summary>
        private static void SetTransUnitNote(transunit transUnit, TranslationItem translationItem)
        {
            transUnit.Items = new object[] {new note {Value = translationItem.Note}};
        }

        private static void SetTransGroupNote(group transGroup, TranslationItem translationItem)
        {
            transGroup.note = new[] {new note {Value = translationItem.Note}};
        }

        /// <summary>
        /// SetBody runs last and builds the whole body in one step; the attribute setters before it
        /// each touch only their own file attribute.
        /// </summary>
        private void FillDataStructure(file passedFile, LanguageInfo languageInfo)
        {
            SetDate(passedFile);
            SetSourceLanguage(passedFile);
            SetProductName(passedFile);
            SetProductVersion(passedFile);
            SetTargetLanguage(passedFile, languageInfo);
            SetProjectName(passedFile);
            SetBody(passedFile, languageInfo);
        }

        private void SetBody(file passedFile, LanguageInfo languageInfo)
        {
            var body = new List<object>();
            // The metadata group is added before the items; the extractor finds it by its
            // prop-group name, not by its position.
            SetMetadata(body, languageInfo);
            SetTransUnits(body, languageInfo);
            passedFile.body = body.ToArray();
        }

        private void SetTransUnits(ICollection<object> body, LanguageInfo languageInfo)
        {
            IList<TranslationItem> translationItems = _translationModel.TranslationItems;
            if (translationItems == null) { return; }
            foreach (var translationItem in translationItems)
            {
                // Falls back to master-language content when the target has none, so items not yet
                // translated are still exported. Items with neither are skipped. This content only
                // picks the overload below; the per-item methods read both languages again.
                TranslationContent translationContent = translationItem[languageInfo] ?? translationItem[_translationModel.MasterLanguage];
                if (translationContent != null)
                {
                    // Casting to dynamic makes the call bind at runtime to the
                    // CreateTranslationUnit overload that matches the content's actual type,
                    // SegmentList or Segment.
                    CreateTranslationUnit(body, translationItem, translationContent as dynamic, languageInfo);
                }
            }
        }

        private void CreateTranslationUnit(ICollection<object> body, TranslationItem translationItem, SegmentList content, LanguageInfo languageInfo)
        {
            var group = new group()
            {
                resname = translationItem.Name,
                id = translationItem.Id.ToString(),
            };
            SetTransGroupItems(group, translationItem, languageInfo);
            SetTransGroupNote(group, translationItem);
            body.Add(group);
        }

        /// <summary>
        /// Pads the shorter of the master and target segment lists with empty strings so each
        /// master segment gets its own trans-unit. Example: 3 master segments and 1 target segment
        /// give a fill of 2; the pairs are (m0,t0), (m1,""), (m2,""), and only unit 0 gets a
        /// target. With 1 master and 2 target segments, the master list is padded instead, so unit
        /// 1 has an empty source and target t1.
        /// </summary>
        private void SetTransGroupItems(group transgroup, TranslationItem translationItem, LanguageInfo languageInfo)
        {
            IEnumerable<string> targetValues = GetSegmentValue(translationItem[languageInfo]);
            // Counted before padding, so only real target segments produce target elements below.
            int numberOfTargetElementsWithoutFilling = targetValues.Count();

            IEnumerable<string> masterValues = GetSegmentValue(translationItem[_translationModel.MasterLanguage]);
            int numberOfElementsToFill = Math.Abs(masterValues.Count() - targetValues.Count());

            var segmentsToFill = Enumerable.Repeat(string.Empty, numberOfElementsToFill);
            if(masterValues.Count() >= targetValues.Count())
            {
                targetValues = targetValues.Concat(segmentsToFill);
            }
            else
            {
                masterValues = masterValues.Concat(segmentsToFill);
            }

            // Zip stops at the shorter sequence; the padding above makes both sequences the same
            // length, so no segment is dropped.
            var segmentPairs = masterValues.Zip(targetValues, Tuple.Create);
            var transUnits = segmentPairs.Select((segment, index) => new transunit
            {
                id = XliffConstants.GetGroupTransItemId(translationItem.Id, index),
                source = new source { Text = new string[] { segment.Item1 } },
                target = index < numberOfTargetElementsWithoutFilling
                    ? new target { Text = new string[] { segment.Item2 } }
                    : null,
            });

            // ToArray runs the lazy Select once, so the units and their ids are fixed at this
            // point.
            transgroup.Items = transUnits.ToArray();
        }

        /// <summary>
        /// Single-segment item: one trans-unit with the item's name and id, its source from the
        /// master language and its target from the requested language, if present.
        /// </summary>
        private void CreateTranslationUnit(ICollection<object> body, TranslationItem translationItem, Segment content, LanguageInfo languageInfo)
        {
            var transUnit = new transunit
            {
                resname = translationItem.Name,
                id = translationItem.Id.ToString(),
            };
            SetTransUnitItems(transUnit, translationItem, languageInfo);
            body.Add(transUnit);
        }

        private void SetTransUnitItems(transunit transUnit, TranslationItem translationItem, LanguageInfo languageInfo)
        {
            SetTransUnitItemSource(transUnit, translationItem[_translationModel.MasterLanguage]);
            SetTransUnitItemTarget(transUnit, translationItem[languageInfo]);
            SetTransUnitNote(transUnit, translationItem);
        }

        /// <summary>
        /// The prop-group named by PropGroupNameMetadata carries both language ids. The group's id
        /// is the project id, and translate is set to no, so the extractor's GetTransUnitGroups
        /// skips it while GetProjectId and GetTargetLanguageIdString read it.
        /// </summary>
        private void SetMetadata(ICollection<object> body, LanguageInfo languageInfo)
        {
            string languageId = GetLanguageId(languageInfo);
            var targetLanguageId = new prop { proptype = XliffConstants.ProptypeTargetLanguageId, Value = languageId };
            string masterLanguageId = GetMasterLanguageId();
            var sourceLanguageId = new prop { proptype = XliffConstants.PropTypeSourceLanguageId, Value = masterLanguageId };
            var attribute = new propgroup
            {
                name = XliffConstants.PropGroupNameMetadata,
                prop = new[] { sourceLanguageId, targetLanguageId },
            };

            var group = new group
            {
                propgroup = new[] { attribute },
                id = _translationModel.ProjectId.ToString(),
                translate = AttrType_YesNo.no
            };
            body.Add(group);
        }

        private string GetMasterLanguageId()
        {
            return GetLanguageId(_translationModel.MasterLanguage);
        }

        private void SetProductName(file passedFile)
        {
            var toolName = _translationModel.ToolName;
            if (toolName != null)
            {
                passedFile.productname = toolName;
            }
        }

        private void SetProjectName(file passedFile)
        {
            var projectName = _translationModel.ProjectName;
            if (projectName != null)
            {
                // The project name is stored in the file's "original" attribute.
                passedFile.original = projectName;
            }
        }

        private void SetProductVersion(file passedFile)
        {
            ApplicationVersion version = _translationModel.ToolVersion;
            if (version != null)
            {
                // Only the version string is written; a null version leaves productversion unset.
                passedFile.productversion = version.VersionString;
            }
        }

        private void SetSourceLanguage(file passedFile)
        {
            LanguageInfo sourceLanguageInfo = _translationModel.MasterLanguage;
            if (sourceLanguageInfo != null)
            {
                passedFile.sourcelanguage = sourceLanguageInfo.Locale;
            }
        }

        private void SetDate(file passedFile)
        {
            passedFile.date = _translationModel.CreateDate;
            // XmlSerializer writes a value-type attribute that has a matching Specified flag only
            // when the flag is true, so without this line the date would not appear in the output.
            passedFile.dateSpecified = true;
        }
    }
}
