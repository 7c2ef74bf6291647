/*
 * Handles one kind of additional layer info: CanRead tests whether a section key is handled, and
 * ReadLayerInfo reads a section through a descriptor reader.
 */
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
	internal interface IAdditionalLayerInfoSectionReader
	{
		bool CanRead(string key);

		void ReadLayerInfo(IPsdDescriptorBinaryReader binaryReader, PsdFile psdFile, PsdLayer psdLayer, IPsdImportLogger importLogger);
	}
}
