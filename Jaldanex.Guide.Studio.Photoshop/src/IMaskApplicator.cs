/*
 * Contract for applying a mask channel to a layer's image channel.
 */
namespace Jaldanex.Guide.Studio.Photoshop
{
	internal interface IMaskApplicator
	{
		void ApplyMask(PsdLayer psdLayer, Channel maskChannel, Channel channelImage);
	}
}
