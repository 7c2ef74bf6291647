/*
 * Kinds of layer: image, open or closed folder, divider, or text.
 */
namespace Jaldanex.Guide.Studio.Photoshop
{
public enum LayerType
{
	ImageLayer,
	OpenFolder,
	ClosedFolder,
	Divider,
	TextLayer
}
}
