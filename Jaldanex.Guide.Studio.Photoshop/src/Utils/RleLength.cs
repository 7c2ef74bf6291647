/*
 * Records the compressed byte count of each line of one RLE channel. Length is recomputed as their
 * sum on every read and is 0 when no lines have been added.
 */
using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Studio.Photoshop.Utils
{
    internal class RleLength
    {
        public RleLength()
        {
            LineLengths = new List<int>();
        }

        public IList<int> LineLengths { get; }
        public int Length { get { return LineLengths.Sum(); } }
    }
}
