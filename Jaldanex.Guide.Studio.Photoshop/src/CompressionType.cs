/*
 * Image-data compression kinds, numbered implicitly from zero in the order they are declared.
 */
namespace Jaldanex.Guide.Studio.Photoshop
{
public enum CompressionType
{
	RawData,
	Rle,
	Zip,
	ZipPrediction
}
}
