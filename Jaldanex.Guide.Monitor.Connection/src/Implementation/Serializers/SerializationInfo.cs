/*
 * Carries one value to write plus its optional array attribute. Type is recomputed from Value on
 * each access, so a null Value throws there. The property-based constructor leaves
 * SerializableArrayInfo null when the attribute is absent.
 */
using System;
using System.Reflection;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Connection.Implementation.Serializers
{
  internal class SerializationInfo
  {
    public object Value { get; set; }
    public SerializableArrayPropertyAttribute SerializableArrayInfo { get; set; }

    public Type Type => Value.GetType();

    public SerializationInfo(object value)
    {
      Value = value;
    }

    public SerializationInfo(object parentInstance, PropertyInfo propertyInfo)
    {
      Value = propertyInfo.GetValue(parentInstance);
      SerializableArrayInfo = propertyInfo.GetCustomAttribute<SerializableArrayPropertyAttribute>();
    }
  }
}
