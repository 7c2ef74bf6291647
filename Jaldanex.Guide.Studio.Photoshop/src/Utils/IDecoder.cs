/*
 * Decodes channel bytes over a given line count; CanDecode tests support for a compression type
 * and a depth.
 */
namespace Jaldanex.Guide.Studio.Photoshop.Utils
{
	internal interface IDecoder
	{
		byte[] Decode(byte[] data, int lines, Channel channel);

		bool CanDecode(CompressionType imageDataCompression, short depth);
	}
}
