/*
 * Text color encodings, with ARGB as 1 and ACMYK as 2.
 */
namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
internal enum TextColorType
{
	ARGB = 1,
	ACMYK = 2
}
}
