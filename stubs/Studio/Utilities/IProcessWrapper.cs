// Stand-in for the Studio editor (host program, not in this repository): starting an outside program,
// e.g. the file explorer on a folder.
using System.ComponentModel.Composition;
using System.Diagnostics;

namespace Jaldanex.Guide.Studio.Utilities
{
    public interface IProcessWrapper
    {
        void Start(string fileName, string arguments);
    }

    [Export(typeof(IProcessWrapper))]
    public class ProcessWrapper : IProcessWrapper
    {
        public void Start(string fileName, string arguments)
        {
            Process.Start(fileName, arguments);
        }
    }
}
