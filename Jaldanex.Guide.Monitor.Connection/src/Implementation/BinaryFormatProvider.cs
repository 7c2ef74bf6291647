/*
 * Hands out GTF writers and readers over a stream that the caller supplies, exported through MEF
 * as the IBinaryFormatProvider.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using System.ComponentModel.Composition;
using System.IO;

namespace Jaldanex.Guide.Monitor.Connection.Implementation
{
    [Export(typeof(IBinaryFormatProvider))]
    internal class BinaryFormatProvider : IBinaryFormatProvider
    {
        /// <summary>
        /// Each call creates a fresh writer around the given stream, and GetReader does the same
        /// with a fresh reader.
        /// </summary>
        public IGtfWriter GetWriter(Stream stream)
        {
            return new GtfWriter(stream);
        }

        public IGtfReader GetReader(Stream stream)
        {
            return new GtfReader(stream);
        }
    }
}
