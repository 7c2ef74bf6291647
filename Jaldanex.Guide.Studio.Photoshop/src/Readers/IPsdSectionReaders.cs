/*
 * Marker interfaces that give each section reader its own type for importing.
 */
namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    internal interface IPsdHeaderReader : IReader
    {
    }

    internal interface IPsdSkipSectionReader : IReader
    {
    }

    internal interface IPsdLayerRecordReader : IReader
    {
    }

    internal interface IPsdImageDataReader : IReader
    {
    }
}
