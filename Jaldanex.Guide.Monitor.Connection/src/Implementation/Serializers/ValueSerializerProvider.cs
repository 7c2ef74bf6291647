/*
 * Builds read-only writer and reader tables from every imported serializer, keyed by each type
 * named in its SupportedType attributes. It answers lookups by first trying the requested type's
 * interfaces against the table through TryGetAnyValueFrom. It then tries the type normalised by
 * GetSerializationType, and finally falls back to a shared DefaultSerializer. The same
 * DefaultSerializer instance serves both reading and writing, and it reaches back into this
 * provider.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;
using Jaldanex.Guide.Monitor.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;

namespace Jaldanex.Guide.Monitor.Connection.Implementation.Serializers
{
  [Export(typeof(IValueSerializerProvider))]
  internal class ValueSerializerProvider : IValueSerializerProvider
  {
    private readonly ReadOnlyDictionary<Type, IValueWriter> _writersByType;
    private readonly ReadOnlyDictionary<Type, IValueReader> _readersByType;
    private readonly DefaultSerializer _defaultSerializer;

    [ImportingConstructor]
    public ValueSerializerProvider([ImportMany] IEnumerable<IValueWriter> writers, [ImportMany] IEnumerable<IValueReader> readers)
    {
      _writersByType = CreateSerializersDictionary(writers);
      _readersByType = CreateSerializersDictionary(readers);
      // The provider is still under construction here, so DefaultSerializer gets a Lazy that
      // resolves to this instance only when it is first used.
      _defaultSerializer = new DefaultSerializer(new Lazy<IValueSerializerProvider>(() => this));
    }

    private ReadOnlyDictionary<Type, T> CreateSerializersDictionary<T>(IEnumerable<T> serializers)
    {
      var dict = new Dictionary<Type, T>();
      foreach (var serializer in serializers)
      {
        AddSerializerForType(dict, serializer);
      }
      return new ReadOnlyDictionary<Type, T>(dict);
    }

    private void AddSerializerForType<T>(IDictionary<Type, T> serializerByTypeDictionary, T serializer)
    {
      // Null entries from the import are skipped rather than registered.
      if (serializer == null)
      {
        return;
      }

      // Distinct removes a type repeated on one class. Two different serializers claiming the same
      // type still make Add throw ArgumentException, which fails construction.
      var supportedTypes = serializer.GetType().SupportedTypes().Distinct();
      foreach (var supportedType in supportedTypes)
      {
        serializerByTypeDictionary.Add(supportedType, serializer);
      }
    }

    public IValueWriter GetSerializer(Type type)
    {
      // Interface matches win over the concrete type, so any type implementing a registered
      // interface such as IGtfValue uses that interface's serializer.
      var found = type.GetInterfaces().TryGetAnyValueFrom(_writersByType, out var item);
      if (found)
      {
        return item;
      }
      return GetWriterOrDefault(type);
    }

    private IValueWriter GetWriterOrDefault(Type type)
    {
      return GetSerializerFromDictionaryByTypeOrDefault(_writersByType, type, _defaultSerializer);
    }

    public IValueReader GetDeserializer(Type type)
    {
      var found = type.GetInterfaces().TryGetAnyValueFrom(_readersByType, out var item);
      if (found)
      {
        return item;
      }
      return GetReaderOrDefault(type);
    }

    private IValueReader GetReaderOrDefault(Type type)
    {
      return GetSerializerFromDictionaryByTypeOrDefault(_readersByType, type, _defaultSerializer);
    }

    private T GetSerializerFromDictionaryByTypeOrDefault<T>(ReadOnlyDictionary<Type, T> readOnlyDictionary, Type type, T defaultSerializer)
    {
      // After normalisation the match must be an exact key; anything unmatched gets the default
      // serializer rather than an error.
      var serializationType = type.GetSerializationType();
      if (readOnlyDictionary.TryGetValue(serializationType, out var serializer))
      {
        return serializer;
      }
      return defaultSerializer;
    }
  }
}
