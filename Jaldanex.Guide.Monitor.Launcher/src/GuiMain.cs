/*
 * Calls AssemblyResolver.Register, then runs a GuiLauncher with the command-line arguments.
 */
using Jaldanex.Guide.Monitor;
using System;

namespace Jaldanex.Guide.Monitor.Launcher
{
    internal static class GuiMain
    {
        public static void Main(string[] args)
        {
            AssemblyResolver.Register();
            try
            {
                var launcher = new GuiLauncher();
                launcher.Run(args);
            }
            catch (Exception)
            {
                // Any exception from building or running the launcher ends the process with exit
                // code 1.
                Environment.Exit(1);
            }

        }
    }
}
