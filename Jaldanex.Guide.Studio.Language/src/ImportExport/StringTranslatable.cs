/*
 * Translator for single string values, mapping a StringModelValue to one Segment and back.
 */
using Jaldanex.Guide.Studio.Language.Model;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Value;

namespace Jaldanex.Guide.Studio.Language.ImportExport
{
    [TranslatorExport("language_string")]
    public class StringTranslatable : ITranslatable
    {
        public TranslationContent ExportData(ModelValue modelValue)
        {
            var stringModelValue = modelValue as StringModelValue;
            var seg = new Segment { Value = stringModelValue.Value };

            return seg;
        }

        /// <summary>
        /// Any content other than a Segment, such as a SegmentList, throws ArgumentException. The
        /// current modelValue is ignored and replaced by a new value.
        /// </summary>
        public ModelValue ImportData(IProjectContext projectContext, TranslationContent translationContent, ModelValue modelValue)
        {
            if (!(translationContent is Segment seg))
            {
                throw new System.ArgumentException("Expecting a string value.");
            }

            return new StringModelValue(seg.Value);
        }
    }
}
