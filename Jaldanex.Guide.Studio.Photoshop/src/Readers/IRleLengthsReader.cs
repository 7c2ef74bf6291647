/*
 * Reads a list of RleLength entries through a binary reader for the given compression type.
 */
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
  internal interface IRleLengthsReader
  {
    IList<RleLength> Read(IPsdBinaryReader binaryReader, PsdFile psdFile, CompressionType compressionType);
  }
}
