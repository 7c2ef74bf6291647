/*
 * Reads additional information for one layer from a binary reader into that PsdLayer, with the
 * owning PsdFile and a logger at hand; the second method is the variant named for padding.
 */
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
	internal interface IAdditionalLayerInfoReader
	{
		void ReadAdditionalLayerInfo(IPsdBinaryReader binaryReader, PsdFile psdFile, PsdLayer psdLayer, IPsdImportLogger importLogger);

		void ReadAdditionalLayerInfoWithPadding(IPsdBinaryReader binaryReader, PsdFile psdFile, PsdLayer psdLayer, IPsdImportLogger importLogger);
	}
}
