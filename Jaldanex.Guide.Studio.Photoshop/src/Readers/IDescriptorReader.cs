/*
 * Reads a single Descriptor from a descriptor binary reader.
 */
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
	internal interface IDescriptorReader
	{
		Descriptor Read(IPsdDescriptorBinaryReader binaryReader);
	}
}
