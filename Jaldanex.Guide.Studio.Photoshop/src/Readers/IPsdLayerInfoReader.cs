/*
 * Extends IReader with a layer-information read that also takes a binary reader.
 */
using System.IO;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
	internal interface IPsdLayerInfoReader : IReader
	{
		void ReadLayerInformation(Stream stream, PsdFile psdFile, IPsdImportLogger importLogger, IPsdBinaryReader binaryReader);
	}
}
