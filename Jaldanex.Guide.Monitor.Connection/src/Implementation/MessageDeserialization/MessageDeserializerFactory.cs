/*
 * Compiles, per message type, a delegate that creates the message with its parameterless
 * constructor and fills each serializable property from a Gtf reader. For every property it asks
 * the injected value serializer provider for a value reader, builds a call to its Deserialize
 * method with the shared reader parameter and a fixed DeserializationInfo, converts the object
 * result to the property type and binds it. Member-init bindings run in sequence, so values are
 * read from the stream in the order SerializableProperties yields the properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Jaldanex.Guide.Monitor.Connection.Implementation.Serializers;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;
using Jaldanex.Guide.Monitor.Utilities;

namespace Jaldanex.Guide.Monitor.Connection.Implementation.MessageDeserialization
{
    [Export(typeof(IMessageDeserializerFactory))]
    internal class MessageDeserializerFactory : IMessageDeserializerFactory
    {
        private readonly IValueSerializerProvider _valueSerializerProvider;

        [ImportingConstructor]
        public MessageDeserializerFactory(IValueSerializerProvider serializerProvider)
        {
            _valueSerializerProvider = serializerProvider;
        }

        /// <summary>
        /// Produces reader =&gt; new T { P1 = (T1)r1.Deserialize(reader, i1), ... } and compiles
        /// it; Expression.New throws for a type without a parameterless constructor.
        /// </summary>
        public Func<IGtfReader, IMessage> CreateDeserializer(Type messageType)
        {
            ParameterExpression readerValueParameter = Expression.Parameter(typeof(IGtfReader), "reader");

            var propertyValueAssignments = BuildPropertyValueAssignments(messageType, readerValueParameter);
            var creator = Expression.New(messageType);

            MemberInitExpression memberInitExpression = Expression.MemberInit(creator, propertyValueAssignments);
            var serializeLambda =
                Expression.Lambda<Func<IGtfReader, IMessage>>(memberInitExpression, readerValueParameter);

            return serializeLambda.Compile();
        }

        private IEnumerable<MemberAssignment> BuildPropertyValueAssignments(Type type,
            ParameterExpression readerValueParameter
        )
        {
            var serializableProperties = type.SerializableProperties();
            return serializableProperties.Select(
                sp => BuilderMemberAssignment(sp, readerValueParameter)
            );
        }

        private MemberAssignment BuilderMemberAssignment(PropertyInfo propertyInfo,
            ParameterExpression readerValueParameter
        )
        {
            var valueDeserializer = _valueSerializerProvider.GetDeserializer(propertyInfo.PropertyType);
            var deserializationInfo = CreateDeserializationInfo(propertyInfo);

            var valueDeserializerMethodInfo = typeof(IValueReader).GetMethod(nameof(IValueReader.Deserialize)) ??
                                              throw new InvalidOperationException(
                                                  "'Deserialize' method not found!"
                                              );
            // The value reader and its DeserializationInfo are embedded as constants, so they are
            // resolved once when the delegate is built, not on every message.
            var valueExpression = Expression.Call(Expression.Constant(valueDeserializer),
                valueDeserializerMethodInfo,
                readerValueParameter,
                Expression.Constant(deserializationInfo)
            );

            // Deserialize returns object, so Convert casts or unboxes it, throwing at read time if
            // the returned value does not match the property type.
            return Expression.Bind(propertyInfo, Expression.Convert(valueExpression, propertyInfo.PropertyType));
        }

        private DeserializationInfo CreateDeserializationInfo(PropertyInfo propertyInfo)
        {
            return new DeserializationInfo
            {
                Type = propertyInfo.PropertyType,
                SerializableArrayInfo = propertyInfo.GetCustomAttribute<SerializableArrayPropertyAttribute>()
            };
        }
    }
}
