/*
 * Reads one channel's image data for a layer from a stream.
 */
using System.IO;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
	internal interface IPsdChannelImageDataReader
	{
		void Read(Stream stream, PsdLayer layer, Channel channel);
	}
}
