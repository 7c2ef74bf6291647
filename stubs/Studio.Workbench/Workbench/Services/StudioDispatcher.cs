// Stand-in for the Studio editor (host program, not in this repository): the Studio's UI dispatcher,
// which the plug-ins import as IDispatcher. Composed on the UI thread, it is that thread's dispatcher.
using System.ComponentModel.Composition;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Workbench.Services
{
    public static class StudioDispatcher
    {
        [Export(typeof(IDispatcher))]
        public static IDispatcher Dispatcher => DefaultDispatcher.Current;
    }
}
