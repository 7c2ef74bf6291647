/*
 * Exposes one channel's image content as a byte array.
 */
namespace Jaldanex.Guide.Studio.Photoshop
{
	public interface IChannelImage
	{
		byte[] Data { get; }
	}
}
