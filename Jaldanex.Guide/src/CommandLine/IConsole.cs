/*
 * Line-based console output, so printers can write without using System.Console directly.
 */
namespace Jaldanex.Guide.CommandLine
{
    internal interface IConsole
    {
        void WriteLine(string text);
    }
}
