/*
 * Writes Gtf values to a target in two forms: Write overloads cover raw primitives and byte
 * arrays, while WriteProperty overloads cover Tf property values, including string and Color,
 * paralleling the raw and Tf read methods of IGtfReader.
 */
using System;
using System.Windows.Media;

namespace Jaldanex.Guide.Monitor.Connection.Protocols
{
    /// <summary>
    ///     GtfWriter provides an ability to write gtf typed values to target.
    /// </summary>
    public interface IGtfWriter : IDisposable
    {
        void Write(bool value);

        void Write(byte value);

        void Write(sbyte value);

        void Write(short value);

        void Write(ushort value);

        void Write(int value);

        void Write(uint value);

        void Write(long value);

        void Write(ulong value);

        void Write(byte[] value);

        void Write(double value);

        void Write(float value);

        /// <summary>
        /// Unlike the raw Write overloads, property writes also accept string and Color values.
        /// </summary>
        void WriteProperty(bool value);

        void WriteProperty(int value);

        void WriteProperty(uint value);

        void WriteProperty(float value);

        void WriteProperty(double value);

        void WriteProperty(string value);

        void WriteProperty(Color value);

        // ReSharper disable once InconsistentNaming
        void WriteProperty(byte[] value);
    }
}
