using System;
using Jaldanex.Guide.Monitor.Extension;

namespace MonitorExtensionExample
{
    /// <summary>
    /// Starts the Monitor inside this program, loads a Monitor configuration, connects to the runtime at host:port
    /// and writes the runtime's current language through the script context, then shuts the Monitor down.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2 || args[1].Split(':').Length != 2)
            {
                Console.Error.WriteLine("usage: MonitorExtensionExample <configuration file> <host:port>");
                return 2;
            }

            var monitor = MonitorExtensionFactory.Create();
            if (!monitor.StartMonitor(timeout: 30000))
            {
                Console.Error.WriteLine("The Monitor did not start within 30 s.");
                return 1;
            }

            try
            {
                monitor.LoadModel(args[0]);
                var address = args[1].Split(':');
                monitor.Connect(address[0], int.Parse(address[1]), monitor.GetModel().ModelId).Wait();

                var context = monitor.GetMonitorContext(Console.Out);
                var language = context.GetCurrentLanguage().Result;
                context.Write("Current language: " + language?.Name).Wait();
                return 0;
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine(exception.GetBaseException().Message);
                return 1;
            }
            finally
            {
                monitor.ShutdownMonitor();
            }
        }
    }
}
