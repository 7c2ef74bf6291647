/*
 * Writes and reads the eleven built-in numeric and bool types without any type tag, so the reader
 * must already know the expected type from DeserializationInfo. Writing relies on dynamic dispatch
 * to the writer's Write overload that matches the boxed value, and reading looks up a raw read
 * function by the exact requested type. The table keys must match the SupportedType attributes; a
 * type listed in one but not the other fails only at run time.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Connection.Implementation.Serializers
{
  [Export(typeof(IValueWriter))]
  [Export(typeof(IValueReader))]
  [SupportedType(typeof(bool))]
  [SupportedType(typeof(byte))]
  [SupportedType(typeof(sbyte))]
  [SupportedType(typeof(short))]
  [SupportedType(typeof(ushort))]
  [SupportedType(typeof(int))]
  [SupportedType(typeof(uint))]
  [SupportedType(typeof(long))]
  [SupportedType(typeof(ulong))]
  [SupportedType(typeof(double))]
  [SupportedType(typeof(float))]
  internal class PrimitiveValueSerializer : IValueWriter, IValueReader
  {
    private readonly ReadOnlyDictionary<Type, Func<IGtfReader, object>> _readFunctions;

    public PrimitiveValueSerializer()
    {
      _readFunctions = CreateReadPrimitiveTypesFunctions();
    }

    public void Serialize(IGtfWriter writer, SerializationInfo info)
    {
      // A boxed int, for example, binds to Write(int), so the stream width follows the runtime
      // type and not any declared property type.
      writer.Write((dynamic)info.Value);
    }

    public object Deserialize(IGtfReader reader, DeserializationInfo info)
    {
      // The lookup uses the exact type, with no normalisation; an unlisted type throws
      // KeyNotFoundException.
      var readFunction = _readFunctions[info.Type];
      return readFunction(reader);
    }

    private ReadOnlyDictionary<Type, Func<IGtfReader, object>> CreateReadPrimitiveTypesFunctions()
    {
      return new ReadOnlyDictionary<Type, Func<IGtfReader, object>>(new Dictionary<Type, Func<IGtfReader, object>>
      {
        {typeof(bool), reader => reader.ReadRawBoolean()},
        {typeof(byte), reader => reader.ReadRawByte()},
        {typeof(sbyte), reader => reader.ReadRawSByte()},
        {typeof(short), reader => reader.ReadRawInt16()},
        {typeof(ushort), reader => reader.ReadRawUInt16()},
        {typeof(int), reader => reader.ReadRawInt32()},
        {typeof(uint), reader => reader.ReadRawUInt32()},
        {typeof(long), reader => reader.ReadRawInt64()},
        {typeof(ulong), reader => reader.ReadRawUInt64()},
        {typeof(double), reader => reader.ReadRawDouble()},
        {typeof(float), reader => reader.ReadRawSingle()},
      });
    }
  }
}
