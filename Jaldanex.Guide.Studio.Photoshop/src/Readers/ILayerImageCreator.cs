/*
 * Builds a layer's BitmapSource from a stream for a given color mode and bit depth.
 */
using System.IO;
using System.Windows.Media.Imaging;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
	internal interface ILayerImageCreator
	{
		BitmapSource CreateImage(Stream stream, PsdLayer psdLayer, ColorMode colorMode, short bitDepth);
	}
}
