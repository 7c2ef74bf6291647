using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Studio.Language.Model
{
    /// <summary>
    /// Visitor to expose the values of the differnt TranslationContent derivations.
    /// </summary>
    internal class TranslationContentVisitor : ITranslationContentVisitor
    {
        /// <summary>
        /// Gets the different string properties of the translation.
        /// </summary>
        public IEnumerable<string> SegmentValue { get; private set; }

        public void Visit(Segment seg)
        {
            SegmentValue = new List<string> { seg.Value };
        }

        public void Visit(SegmentList seg)
        {
            SegmentValue = seg.Segments != null ? seg.Segments.Select(segment => segment.Value) : new List<string>();
        }
    }
}
