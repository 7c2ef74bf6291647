using System.Collections.Generic;

namespace Jaldanex.Guide.Studio.Photoshop
{
    /// <summary>
    /// A read .psd file: the header values and the layers, bottom layer first.
    /// </summary>
    public class PsdFile
    {
        public PsdFile()
        {
            Layers = new List<PsdLayer>();
        }

        public int Width { get; set; }

        public int Height { get; set; }

        public short Depth { get; set; }

        public ColorMode ColorMode { get; set; }

        public short NumberOfChannels { get; set; }

        public IList<PsdLayer> Layers { get; }
    }
}
