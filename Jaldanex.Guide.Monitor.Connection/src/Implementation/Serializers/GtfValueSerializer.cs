/*
 * Converts wrapped protocol values to and from the stream, with a type tag ahead of each payload.
 * On write, the type provider maps the runtime type to an id, and the wrapped object's inner Value
 * is then written as a property. On read, a raw 32-bit id is mapped back to a type, and the fixed
 * table built in the constructor picks the read function that rebuilds the wrapper. Each read
 * function goes through ReadTypeFromStream, so a payload that fails to parse is logged and becomes
 * a wrapper around the default of its raw type instead of an exception. Values round-trip only
 * while GetId and GetType agree on the same ids.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;
using Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Media;

namespace Jaldanex.Guide.Monitor.Connection.Implementation.Serializers
{
  [Export(typeof(IValueWriter))]
  [Export(typeof(IValueReader))]
  [SupportedType(typeof(IGtfValue))]
  internal class GtfValueSerializer : IValueReader, IValueWriter
  {
    private static readonly ILog Logger = LogManager.GetLogger(typeof(GtfValueSerializer));
    private readonly IGtfTypeProvider _gtfTypeProvider;
    private readonly ReadOnlyDictionary<Type, Func<IGtfReader, IGtfValue>> _deserializationFunctions;

    [ImportingConstructor]
    public GtfValueSerializer(IGtfTypeProvider gtfTypeProvider)
    {
      _gtfTypeProvider = gtfTypeProvider;

      _deserializationFunctions = GenerateDeserializationFunctionsDictionary();
    }

    public void Serialize(IGtfWriter writer, SerializationInfo info)
    {
      WriteTypeId(writer, info.Type);
      // The dynamic cast makes the WriteProperty overload be chosen from the runtime type of the
      // inner Value, so info.Value must expose a public Value member; otherwise this throws at run
      // time.
      writer.WriteProperty(((dynamic)info.Value).Value);
    }

    private void WriteTypeId(IGtfWriter writer, Type type)
    {
      var typeId = _gtfTypeProvider.GetId(type);
      writer.Write(typeId);
    }

    public object Deserialize(IGtfReader reader, DeserializationInfo deserializationInfo)
    {
      var type = ReadType(reader);
      // A type that is missing from the table, even if the provider knows its id, makes this
      // indexer throw KeyNotFoundException.
      var deserializationFunction = _deserializationFunctions[type];
      return deserializationFunction(reader);
    }

    private Type ReadType(IGtfReader reader)
    {
      // The read order mirrors Serialize: first the id, then the payload, which the chosen
      // function reads.
      var typeId = reader.ReadRawInt32();
      return _gtfTypeProvider.GetType(typeId);
    }

    private ReadOnlyDictionary<Type, Func<IGtfReader, IGtfValue>> GenerateDeserializationFunctionsDictionary()
    {
      return new ReadOnlyDictionary<Type, Func<IGtfReader, IGtfValue>>(new Dictionary<Type, Func<IGtfReader, IGtfValue>>
      {
        {typeof(GtfBool), ReadBoolean},
        {typeof(GtfInt32), ReadInt32},
        {typeof(GtfUInt32), ReadUInt32},
        {typeof(GtfSingle), ReadSingle},
        {typeof(GtfDouble), ReadDouble},
        {typeof(GtfString), ReadString},
        {typeof(GtfDatapoolId), ReadDatapoolId},
        {typeof(GtfColor), ReadColor},
        {typeof(GtfUnknown), ReadUnknown}
      });
    }

    IGtfValue ReadBoolean(IGtfReader reader)
    {
      var val = ReadTypeFromStream<bool>(reader.ReadTfBoolean);
      return new GtfBool(val);
    }

    IGtfValue ReadInt32(IGtfReader reader)
    {
      var val = ReadTypeFromStream<int>(reader.ReadTfInt32);
      return new GtfInt32(val);
    }

    IGtfValue ReadUInt32(IGtfReader reader)
    {
      var val = ReadTypeFromStream<uint>(reader.ReadTfUInt32);
      return new GtfUInt32(val);
    }

    IGtfValue ReadSingle(IGtfReader reader)
    {
      var val = ReadTypeFromStream<float>(reader.ReadTfSingle);
      return new GtfSingle(val);
    }

    IGtfValue ReadDouble(IGtfReader reader)
    {
      var val = ReadTypeFromStream<double>(reader.ReadTfDouble);
      return new GtfDouble(val);
    }

    IGtfValue ReadString(IGtfReader reader)
    {
      var val = ReadTypeFromStream<string>(reader.ReadTfString);
      return new GtfString(val);
    }

    IGtfValue ReadDatapoolId(IGtfReader reader)
    {
      // A datapool id uses the same string encoding as GtfString and differs only in the wrapper
      // built from it.
      var val = ReadTypeFromStream<string>(reader.ReadTfString);
      return new GtfDatapoolId(val);
    }

    IGtfValue ReadColor(IGtfReader reader)
    {
      var val = ReadTypeFromStream<Color>(reader.ReadTfColor);
      return new GtfColor(val);
    }

    IGtfValue ReadUnknown(IGtfReader reader)
    {
      // Unrecognised values keep their raw property bytes, so their content is preserved without
      // being interpreted.
      var val = ReadTypeFromStream<byte[]>(reader.ReadRawTfProperty);
      return new GtfUnknown(val);
    }

    private TRawtype ReadTypeFromStream<TRawtype>(Func<TRawtype> readFunc)
    {
      // On failure the default is returned: false, 0, 0.0, null for string or byte[], or a zeroed
      // Color.
      var val = default(TRawtype);
      try
      {
        val = readFunc();
      }
      catch (Exception e)
      {
        // The exception is swallowed, so callers get a value-bearing wrapper even when the payload
        // was invalid.
        Logger.Warn("Received invalid value", e);
      }
      return val;
    }
  }
}
