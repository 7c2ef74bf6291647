/*
 * Generic contract for reading a reference-type object from a stream and writing one to it.
 */
using System.IO;

namespace Jaldanex.Guide.Monitor.Ui.Persistency
{
    public interface IPersistencySerializer<T> where T : class
    {
        T Deserialize(Stream dataStream);
        void Serialize(T data, Stream dataStream);
    }
}
