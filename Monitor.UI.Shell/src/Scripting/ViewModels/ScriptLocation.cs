/*
 * Holds one script location path, and ToString returns that path so controls listing these objects
 * display the path text.
 */
using Jaldanex.Guide.Monitor.Ui.Scripting.Utilities;
using Prism.Commands;
using System.IO;

namespace Jaldanex.Guide.Monitor.Ui.Scripting.ViewModels
{
    /// <summary>
    /// Model for script locations. Scripts can be located anywhere in the file system or as dlls.
    /// </summary>
    public class ScriptLocation
    {
        public string Path { set; get; }

        public override string ToString()
        {
            return Path;
        }
    }
}
