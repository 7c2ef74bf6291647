/*
 * Supplies one ISO-8859-1 encoding, created on first access and reused afterwards, for
 * byte-for-byte character reads.
 */
using System.Text;

namespace Jaldanex.Guide.Studio.Photoshop.EngineData.Parser
{
    internal static class EngineDataEncoding
    {
        private static Encoding _latin1Encoding;

        public static Encoding Latin1
        {
            get
            {
                return _latin1Encoding ?? (_latin1Encoding = Encoding.GetEncoding("ISO-8859-1"));
            }
        }
    }
}
