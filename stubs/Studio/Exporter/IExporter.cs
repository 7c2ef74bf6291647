// Stand-in for the Studio editor (host program, not in this repository): the exporter that writes a project
// in the target's form. The renderer takes it; the stand-in exports nothing.
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Exporter
{
    public interface IExporter
    {
    }

    [Export(typeof(IExporter))]
    public class Exporter : IExporter
    {
    }
}
