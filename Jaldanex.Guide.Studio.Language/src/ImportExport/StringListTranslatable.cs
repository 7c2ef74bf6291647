/*
 * Translator for string list values. On export, each string becomes one Segment inside a
 * SegmentList, in list order. On import, the segments are rebuilt into a string list.
 */
using Jaldanex.Guide.Studio.Language.Model;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.TypeSystem;
using System.Linq;

namespace Jaldanex.Guide.Studio.Language.ImportExport
{
    [TranslatorExport("language_stringlist")]
    public class StringListTranslatable: ITranslatable
    {
        /// <summary>
        /// Expects a ListModelValue whose elements are all StringModelValue. Any other element kind
        /// makes Cast throw InvalidCastException when ToList enumerates it.
        /// </summary>
        public TranslationContent ExportData(ModelValue modelValue)
        {
            var list = modelValue as ListModelValue;
            var stringValues = list.List.Cast<StringModelValue>();

            var segmentList = new SegmentList
            {
                Segments = stringValues.Select(s => new Segment
                {
                    Value = s.Value
                }).ToList()
            };

            return segmentList;
        }

        /// <summary>
        /// The existing modelValue is not used. For example, segments "a" and "b" become a new
        /// two-element list typed by the project's "stringlist" type. A lone Segment is rejected
        /// with ArgumentException, which the importer logs.
        /// </summary>
        public ModelValue ImportData(IProjectContext projectContext, TranslationContent translationContent, ModelValue modelValue)
        {
            if (!(translationContent is SegmentList segmentList))
            {
                throw new System.ArgumentException("Expecting a string list value");
            }

            var segments = segmentList.Segments;
            var stringValues = segments.Select(segment => new StringModelValue(segment.Value));

            var type = projectContext.TypeManager.FindType("stringlist") as IListType;

            var list = new ListModelValue(type, stringValues);
            return list;
        }
    }
}
