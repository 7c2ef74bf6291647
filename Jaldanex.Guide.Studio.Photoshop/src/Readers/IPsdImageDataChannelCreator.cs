/*
 * Creates a Channel for a file's image data from a start position, a compression type, run lengths
 * and an index.
 */
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
	internal interface IPsdImageDataChannelCreator
	{
		Channel CreateChannel(PsdFile psdFile, long startPosition, CompressionType compressionType, IList<RleLength> rleLengths, int index);
	}
}
