/*
 * Writes List<T> values as a length prefix followed by the elements, and reads them back the same
 * way. The numeric type of the prefix comes from SerializableArrayInfo, the attribute on the
 * list's property, so a list written without that attribute fails. Each element is delegated to
 * whatever serializer the provider returns. The provider is injected lazily because it imports
 * these readers and writers itself, and resolving it eagerly would be circular.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace Jaldanex.Guide.Monitor.Connection.Implementation.Serializers
{
  [Export(typeof(IValueReader))]
  [SupportedType(typeof(List<>))]
  internal class ListDeserializer : IValueReader
  {
    private readonly Lazy<IValueSerializerProvider> _lazyProvider;
    private IValueSerializerProvider Provider => _lazyProvider.Value;

    [ImportingConstructor]
    public ListDeserializer(Lazy<IValueSerializerProvider> lazyProvider)
    {
      _lazyProvider = lazyProvider;
    }

    public object Deserialize(IGtfReader reader, DeserializationInfo serialization)
    {
      var lengthDeserializer = Provider.GetDeserializer(serialization.SerializableArrayInfo.LengthType);
      var lengthSerializationInfo = new DeserializationInfo {Type = serialization.SerializableArrayInfo.LengthType };

      var lengthDynamicValue = lengthDeserializer.Deserialize(reader, lengthSerializationInfo);
      // Any integer length type is widened to ulong; a negative signed length makes this throw
      // OverflowException.
      var length = Convert.ToUInt64(lengthDynamicValue);

      // serialization.Type must be a concrete list type with a parameterless constructor.
      var list = (IList)Activator.CreateInstance(serialization.Type);

      var valueType = serialization.Type.GetGenericArguments().FirstOrDefault();
      var valueSerializationInfo = new DeserializationInfo { Type = valueType };
      // One reader serves every element, chosen by the declared element type. The writer below
      // instead picks a serializer per element from its runtime type.
      var valueDeserializer = Provider.GetDeserializer(valueType);

      for (ulong i = 0; i < length; i++)
      {
        var value = valueDeserializer.Deserialize(reader, valueSerializationInfo);
        list.Add(value);
      }
      return list;
    }
  }

  [Export(typeof(IValueWriter))]
  [SupportedType(typeof(List<>))]
  internal class ListSerializer : IValueWriter
  {
    private readonly Lazy<IValueSerializerProvider> _lazyProvider;
    private IValueSerializerProvider Provider => _lazyProvider.Value;

    [ImportingConstructor]
    public ListSerializer(Lazy<IValueSerializerProvider> lazyProvider)
    {
      _lazyProvider = lazyProvider;
    }

    public void Serialize(IGtfWriter writer, SerializationInfo info)
    {
      var list = (IList)info.Value;
      var lengthType = info.SerializableArrayInfo.LengthType;
      // ChangeType throws OverflowException if Count does not fit the length type, e.g. 300 items
      // with a byte length.
      var length = Convert.ChangeType(list.Count, lengthType);
      writer.Write((dynamic)length);

      foreach (var value in list)
      {
        // A null element makes SerializationInfo.Type throw NullReferenceException. Elements carry
        // no array attribute, so nested lists cannot be written.
        var serializationInfo = new SerializationInfo(value);
        var serializer = Provider.GetSerializer(serializationInfo.Type);
        serializer.Serialize(writer, serializationInfo);
      }
    }
  }
}
