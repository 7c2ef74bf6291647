namespace Jaldanex.Guide.Monitor.Connection
{
    /// <summary>
    ///     Host name and TCP port of a runtime to connect to.
    /// </summary>
    public class ConnectionHost
    {
        public string Name { get; set; }

        public int PortNumber { get; set; }
    }
}
