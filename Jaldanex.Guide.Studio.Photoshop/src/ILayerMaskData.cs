/*
 * Exposes a layer's two mask descriptions: the layer mask and the user mask.
 */
namespace Jaldanex.Guide.Studio.Photoshop
{
	public interface ILayerMaskData
	{
		MaskInfo LayerMask { get; }

		MaskInfo UserMask { get; }
	}
}
