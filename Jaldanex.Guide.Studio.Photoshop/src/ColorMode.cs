/*
 * Image color modes with explicit numeric values; no member takes 5 or 6.
 */
namespace Jaldanex.Guide.Studio.Photoshop
{
	public enum ColorMode
	{
		Bitmap = 0,
		Grayscale = 1,
		Indexed = 2,
		Rgb = 3,
		Cmyk = 4,
		Multichannel = 7,
		Duotone = 8,
		Lab = 9
	}
}
