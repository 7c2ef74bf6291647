using System;
using System.Collections.Generic;
using Jaldanex.Guide.Monitor.Connection.Exceptions;
using Jaldanex.Guide.Monitor.Connection.Protocols;

namespace Jaldanex.Guide.Monitor.Connection
{
    /// <summary>
    ///     Provides Gtf type meta information, e.g. Id of the type.
    /// </summary>
    public interface IGtfTypeProvider
    {
        /// <summary>
        ///     Configures <see cref="IGtfTypeProvider"/> with serializable types.
        /// </summary>
        /// <param name="gtfTypes"> Serializable gtf types to configure provider with. </param>
        void Configure(IEnumerable<SerializableTypeInfo> gtfTypes);
        
        /// <summary>
        ///     Gets the id of gtf type.
        /// </summary>
        int GetId(Type type);

        /// <summary>
        ///     Gets the gtf type by its id.
        /// </summary>
        Type GetType(int typeId);
    }
}
