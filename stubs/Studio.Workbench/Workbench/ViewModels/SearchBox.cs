// Stand-in for the Studio editor (host program, not in this repository): the search box the Studio shows in
// its workbench (exported by the search plug-in). The Studio initializes it with the workbench and hands it
// the part of a "find references" command.
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Workbench.ViewModels
{
    public interface ISearchBoxViewModel : IViewModel
    {
        void Init(IWorkbenchViewModel workbench);

        Task ReferenceSearchAsync(IModelPart modelPart);
    }
}
