using System;
using System.Windows.Media;

namespace Jaldanex.Guide.Monitor.Connection.Protocols
{
    /// <summary>
    ///     GtfReader provides an ability to read gtf typed values from source.
    /// </summary>
    public interface IGtfReader : IDisposable
    {
        #region Methods

        /// <summary>
        ///     Reads a boolean from source.
        /// </summary>
        bool ReadRawBoolean();

        /// <summary>
        ///     Reads a byte from source.
        /// </summary>
        byte ReadRawByte();

        /// <summary>
        ///     Reads a signed byte from source.
        /// </summary>
        sbyte ReadRawSByte();

        /// <summary>
        ///     Reads a 16 bit integer from source.
        /// </summary>
        short ReadRawInt16();

        /// <summary>
        ///     Reads a 16 bit unsigned integer from source.
        /// </summary>
        ushort ReadRawUInt16();

        /// <summary>
        ///     Reads a 32 bit signed integer from source.
        /// </summary>
        int ReadRawInt32();

        /// <summary>
        ///     Reads a 32 bit unsigned integer from source.
        /// </summary>
        uint ReadRawUInt32();

        /// <summary>
        ///     Reads a 64 bit signed integer from source.
        /// </summary>
        long ReadRawInt64();

        /// <summary>
        ///     Reads a 64 bit unsigned integer from source.
        /// </summary>
        ulong ReadRawUInt64();

        /// <summary>
        ///     Reads number of bytes from source.
        /// </summary>
        /// <param name="count"> Count of bytes to be read.</param>
        /// <returns> Array of bytes. </returns>
        byte[] ReadRawBytes(int count);

        /// <summary>
        ///     Reads a double from source.
        /// </summary>
        double ReadRawDouble();

        /// <summary>
        ///     Reads a single floating point value from source.
        /// </summary>
        float ReadRawSingle();

        /// <summary>
        ///     Reads Tf boolean from source.
        /// </summary>
        bool ReadTfBoolean();

        /// <summary>
        ///     Reads Tf 32 bit signed integer from source.
        /// </summary>
        int ReadTfInt32();

        /// <summary>
        ///     Reads Tf 32 bit unsigned integer from source.
        /// </summary>
        uint ReadTfUInt32();

        /// <summary>
        ///     Reads Tf single floating point from source.
        /// </summary>
        float ReadTfSingle();

        /// <summary>
        ///     Reads Tf double floating point value from source.
        /// </summary>
        double ReadTfDouble();

        /// <summary>
        ///     Reads a UTF-8 encoded string from source.
        /// </summary>
        string ReadTfString();

        /// <summary>
        ///     Reads color from source.
        /// </summary>
        Color ReadTfColor();

        /// <summary>
        ///     Reads the raw bytes of a Tf property from source.
        /// </summary>
        byte[] ReadRawTfProperty();
        #endregion
    }
}
