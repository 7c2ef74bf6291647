/*
 * Skips one length-prefixed section by reading a four-byte length and seeking that many bytes
 * forward, which leaves the stream just past the section; a length of zero consumes only the
 * prefix.
 */
using System.ComponentModel.Composition;
using System.IO;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    [Export(typeof(IPsdSkipSectionReader))]
    internal class PsdSkipSectionReader : IPsdSkipSectionReader
    {
        public void Read(Stream stream, PsdFile psdFile, IPsdImportLogger importLogger)
        {
            PsdBinaryReader binaryReader = new PsdBinaryReader(stream);
            SkipSection(binaryReader);
        }

        private void SkipSection(IPsdBinaryReader binaryReader)
        {
            int lengthOfSection = binaryReader.ReadInt32();
            binaryReader.BaseStream.Seek(lengthOfSection, SeekOrigin.Current);
        }
    }
}
