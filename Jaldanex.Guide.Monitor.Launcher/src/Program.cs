/*
 * Registers the "lib" assembly fallback, then runs the launcher; any exception ends the process
 * with exit code 1.
 */
using System;

namespace Jaldanex.Guide.Monitor.Launcher
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            AssemblyResolver.Register();
            // A separate method, so types it references resolve after the handler is attached.
            Start(args);
        }

        private static void Start(string[] args)
        {
            var launcher = new Launcher();
            try
            {
                launcher.Run(args);
            }
            catch (Exception)
            {
                Environment.Exit(1);
            }
        }
    }
}
