/*
 * Merges per-channel data into one pixel buffer for a WPF pixel format; CanHandle reports support
 * for a color mode and bit depth, GetStrideForPixelFormat the bytes per row.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace Jaldanex.Guide.Studio.Photoshop
{
	internal interface IChannelImageCombiner
	{
		byte[] CombineImages(IList<Channel> channels, PixelFormat pixelFormat, int width, int height, short bitDepth);

		int GetStrideForPixelFormat(int width, PixelFormat pixelFormat);

		bool CanHandle(ColorMode colorMode, short bitDepth);
	}
}
