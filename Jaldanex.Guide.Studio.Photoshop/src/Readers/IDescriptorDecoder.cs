/*
 * Extracts the text, the bounding rectangle and a text-engine Value from a Descriptor; the Value
 * has the type that IEngineDataBuilder.Parse returns.
 */
using Jaldanex.Guide.Studio.Photoshop.EngineData.Parser;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
internal interface IDescriptorDecoder
{
	string GetText(Descriptor descriptor);

	DescriptorRectangle GetBounds(Descriptor descriptor);

	Value GetTextEngineNode(Descriptor descriptor);
}
}
