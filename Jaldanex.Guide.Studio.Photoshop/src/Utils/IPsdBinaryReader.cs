/*
 * Disposable reader of PSD primitives over a base stream: bytes, integers, doubles, fixed-length,
 * Pascal and Unicode strings, plus skipping padding from a start position to a multiple.
 */
using System;
using System.IO;

namespace Jaldanex.Guide.Studio.Photoshop.Utils
{
    internal interface IPsdBinaryReader : IDisposable
    {
		Stream BaseStream { get; }

		byte ReadByte();

		byte[] ReadBytes(int count);

		short ReadInt16();

		int ReadInt32();

		double ReadDouble();

		long ReadLong();

		string ReadString(int length);

		string ReadPascalString(int padMultiple);

		string ReadUnicode();

		void SkipPadding(long startPosition, int padMultiple);
    }
}
