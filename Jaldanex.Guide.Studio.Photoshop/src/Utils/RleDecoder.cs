/*
 * Decodes PackBits-style run-length data. Each signed header byte selects one of three actions:
 * copy the literal bytes that follow, repeat the next byte, or do nothing. The decoded bytes are
 * collected into a list, and then byte order is swapped for values wider than one byte.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Photoshop.Utils
{
    [Export(typeof(IDecoder))]
    internal class RleDecoder : IDecoder
    {
        public byte[] Decode(byte[] data, int lines, Channel channel)
        {
            Precondition.IsNotNull(data, nameof(data));

            var resultData = new List<byte>();
            int index = 0;

            // The loop reads one header per pass. Each HandleHeader call returns the position of
            // the next header.
            while (index < data.Length - 1)
            {
                // The byte is reinterpreted as signed, so 0xFE becomes -2 and 0x80 becomes -128.
                var header = (sbyte)data[index];

                index = HandleHeader(data, header, index, resultData);
            }

            // Like the raw and ZIP decoders, hand on values of more than one byte little-endian.
            var result = resultData.ToArray();
            EndiannessChanger.ChangeEndianness(result, BitDepthConverter.GetBytesPerValue(channel));
            return result;
        }

        public bool CanDecode(CompressionType imageDataCompression, short bitDepth)
        {
            return imageDataCompression.Equals(CompressionType.Rle);
        }

        private static int HandleHeader(byte[] data, sbyte header, int position, IList<byte> resultData)
        {
            if (IsPositiveHeader(header))
            {
                // A header of n copies n + 1 literal bytes. The step of n + 2 also covers the
                // header byte, so header 2 followed by three bytes moves the position on by 4.
                int amountOfBypassedBytes = HandlePositiveHeader(data, header, position, resultData);

                // the initial position has to be advanced after the header to know where the header is later in the data stream.
                return position + amountOfBypassedBytes;
            }

            if (IsNegativeHeader(header))
            {
                HandleNegativeHeader(data, header, position, resultData);

                // A repeat run is always two bytes in the input: the header and the byte it
                // repeats.
                return position + 2;
            }

            // Only -128 reaches this point. It writes nothing and skips just the header byte.
            return position + 1;
        }

        private static bool IsNegativeHeader(sbyte header)
        {
            return header <= -1 && header >= -127;
        }

        private static bool IsPositiveHeader(sbyte header)
        {
            return header >= 0 && header <= 127;
        }

        private static void HandleNegativeHeader(byte[] data, sbyte header, int index, IList<byte> resultData)
        {
            // A header of -n gives n + 1 copies. For example, 0xFE (-2) followed by 0xAA writes
            // three 0xAA bytes.
            var numberOfRepeats = 1 - header;
            byte toRepeat = data[index + 1];
            var sequence = Enumerable.Repeat(toRepeat, numberOfRepeats);
            resultData.AddRange(sequence);
        }

        private static int HandlePositiveHeader(byte[] data, sbyte header, int index, IList<byte> resultData)
        {
            var amountOfBytes = 1 + header;
            var sequence = GetRange(data, index + 1, amountOfBytes);
            resultData.AddRange(sequence);

            return amountOfBytes + 1;
        }

        private static IEnumerable<byte> GetRange(byte[] data, int index, int length)
        {
            var result = new byte[length];
            // Array.Copy throws if the literal run goes past the end of the input, so a truncated
            // run fails instead of producing short output.
            Array.Copy(data, index, result, 0, length);
            return result;
        }
    }
}
