using System.Collections.Generic;
using System.Threading.Tasks;

using Jaldanex.Guide.Studio.Core.UseCases;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Namespaces.ViewModels
{
    /// <summary>
    /// Moves model parts (namespaces, events, datapool items) into another namespace.
    /// </summary>
    public interface IChangeNamespaceManager : IUseCaseManager
    {
        IProjectContext ProjectContext { get; set; }

        /// <summary>
        /// The target namespace; null: the user picks it.
        /// </summary>
        INamespace Destination { get; set; }

        IEnumerable<IModelPart> ModelParts { get; set; }

        IControlAnchor DialogAnchor { get; set; }

        IEnumerable<IModelPart> MovedModelParts { get; }

        bool CanRun();

        Task Run();
    }
}
