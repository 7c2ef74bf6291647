/*
 * Public entry point: reads a stream into a PsdFile while reporting to an import logger, and
 * decodes one layer's image into a BitmapSource for a given color mode and bit depth.
 */
using System.IO;
using System.Windows.Media.Imaging;
using Jaldanex.Guide.Studio.Photoshop.Readers;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop
{
	public interface IPsdReader
	{
		PsdFile Read(Stream stream, IPsdImportLogger importLogger);

		BitmapSource ReadLayerImage(PsdLayer layer, Stream stream, ColorMode colorMode, short bitDepth);
	}
}
