/*
 * Transport client contract: connection check, setup, asynchronous connect to a host, stream
 * access and disconnect.
 */
using System.IO;
using System.Threading.Tasks;

namespace Jaldanex.Guide.Monitor.Connection
{
    public interface IClient
    {
        bool IsConnected();

        void Initialize();

        Task ConnectAsync(ConnectionHost host);

        Stream GetStream();

        void Disconnect();
    }
}
