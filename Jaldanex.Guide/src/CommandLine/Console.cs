/*
 * Writes each given text as one line to System.Console, named in full because this class is also
 * called Console.
 */
using System;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.CommandLine
{
    [Export(typeof(IConsole))]
    internal class Console : IConsole
    {
        public void WriteLine(string text)
        {
            System.Console.WriteLine(text);
        }
    }
}
