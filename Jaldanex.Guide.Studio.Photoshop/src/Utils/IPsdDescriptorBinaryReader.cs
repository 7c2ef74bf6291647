/*
 * Disposable reader for descriptor value types, built over an IPsdBinaryReader that is exposed as
 * BaseReader next to the underlying stream; each method reads one typed item, such as a class, an
 * enum, a reference or a transformation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Jaldanex.Guide.Studio.Photoshop.Readers;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Utils
{
	internal interface IPsdDescriptorBinaryReader : IDisposable
	{
		Stream BaseStream { get; }
		IPsdBinaryReader BaseReader { get; }

		bool ReadBool();
		DescriptorObjectValue ReadClass();
		double ReadDouble();
		DescriptorObjectValue ReadEnum();
		string ReadAlias();

		int ReadInt();

		long ReadLong();

		byte[] ReadRawData();

		string ReadUnicode();

		double ReadUnitDouble();

		string ReadId();

		string ReadString(int length);

		DescriptorObjectValue ReadProperty();

		DescriptorObjectValue ReadEnumReference();

		/// <summary>
		/// Returns a sequence of DescriptorObjectValue items, unlike the single-value reads above.
		/// </summary>
		IEnumerable<DescriptorObjectValue> ReadReference();

		Transformation ReadTransformation();
	}

}
