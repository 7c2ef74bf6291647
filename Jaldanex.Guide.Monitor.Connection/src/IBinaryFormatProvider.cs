/*
 * Wraps a stream in a Gtf writer for output or a Gtf reader for input.
 */
using System.ComponentModel.Composition;
using System.IO;
using Jaldanex.Guide.Monitor.Connection.Protocols;

namespace Jaldanex.Guide.Monitor.Connection
{
    public interface IBinaryFormatProvider
    {
        IGtfWriter GetWriter(Stream stream);

        IGtfReader GetReader(Stream stream);
    }
}
