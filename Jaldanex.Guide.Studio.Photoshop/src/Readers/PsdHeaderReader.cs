/*
 * Reads the fixed file header at the current stream position and copies its fields onto the
 * PsdFile. The fields are read strictly in file order: signature, version, six reserved bytes,
 * channel count, height, width, depth and color mode. A wrong signature or version throws, while
 * an unsupported depth or color mode is only logged and is still stored. Any exception, including
 * those from the checks, is wrapped in InvalidHeaderException, and the PsdFile is written only
 * after every read succeeds.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    [Export(typeof(IPsdHeaderReader))]
    internal class PsdHeaderReader : IPsdHeaderReader
    {
        /// <summary>
        /// These bytes sit between the version and the channel count and are skipped by moving the
        /// position rather than read.
        /// </summary>
        private const long NUMBER_OF_RESERVED_BYTES = 6;

        /// <summary>
        /// Used only for the logging check in ReadDepth; any other value, such as 1, is still
        /// returned.
        /// </summary>
        private static readonly short[] SupportedDepths = { 8, 16, 32 };
        private static readonly ColorMode[] SupportedColorModes = { ColorMode.Rgb, ColorMode.Cmyk };

        public void Read(Stream stream, PsdFile psdFile, IPsdImportLogger importLogger)
        {
            PsdBinaryReader binaryReader = new PsdBinaryReader(stream);

            try
            {
                ReadSignature(binaryReader);
                ReadVersion(binaryReader);
                SkipBytes(binaryReader, NUMBER_OF_RESERVED_BYTES);
                short numberOfChannels = ReadNumberOfChannels(binaryReader);
                // Height comes before width in the header, so swapping these two calls would swap
                // the dimensions.
                int height = ReadHeight(binaryReader);
                int width = ReadWidth(binaryReader);
                short depth = ReadDepth(binaryReader, importLogger);
                ColorMode colorMode = ReadColorMode(binaryReader, importLogger);
                // Set values after all reads, and avoid partially loaded values.
                psdFile.Height = height;
                psdFile.Width = width;
                psdFile.Depth = depth;
                psdFile.ColorMode = colorMode;
                psdFile.NumberOfChannels = numberOfChannels;
            }
            catch (Exception e)
            {
                // An InvalidHeaderException from the signature or version check is wrapped again,
                // so callers find it as the inner exception.
                throw new InvalidHeaderException("Error during reading from stream.", e);
            }
        }

        private void SkipBytes(IPsdBinaryReader reader, long numberOfBytesToSkip)
        {
            // Moving the position this way requires a seekable stream.
            reader.BaseStream.Position += numberOfBytesToSkip;
        }

        private ColorMode ReadColorMode(IPsdBinaryReader reader, IPsdImportLogger importLogger)
        {
            ColorMode colorMode = (ColorMode)reader.ReadInt16();

            if (!SupportedColorModes.Contains(colorMode))
            {
                var supportedColorModes = string.Join(", ", SupportedColorModes);
                importLogger.LogError($"Unsupported Color mode. Color mode {colorMode} is not supported, only {supportedColorModes} images are currently supported.");
            }

            return colorMode;
        }

        private short ReadDepth(IPsdBinaryReader reader, IPsdImportLogger importLogger)
        {
            short depth = reader.ReadInt16();

            if (!SupportedDepths.Contains(depth))
            {
                importLogger.LogError($"Invalid number of bits per channel. Depth {depth} is not supported, only 8, 16 or 32 bits per channel.");
            }

            return depth;
        }

        private int ReadWidth(IPsdBinaryReader reader)
        {
            return reader.ReadInt32();
        }

        private int ReadHeight(IPsdBinaryReader reader)
        {
            return reader.ReadInt32();
        }

        private short ReadNumberOfChannels(IPsdBinaryReader reader)
        {
            return reader.ReadInt16();
        }

        private bool IsVersionValid(short version)
        {
            // Only version 1 passes, and any other value is rejected.
            return version.Equals((short)1);
        }

        private short ReadVersion(IPsdBinaryReader reader)
        {
            short version = reader.ReadInt16();

            if (!IsVersionValid(version))
            {
                throw new InvalidHeaderException("Wrong version.");
            }

            return version;
        }

        private bool IsSignatureValid(string signature)
        {
            // The comparison is exact and case-sensitive against the four signature characters.
            return signature.Equals("8BPS");
        }

        private string ReadSignature(IPsdBinaryReader reader)
        {
            string signature = reader.ReadString(4);

            if (!IsSignatureValid(signature))
            {
                throw new InvalidHeaderException("Wrong signature.");
            }

            return signature;
        }
    }
}
