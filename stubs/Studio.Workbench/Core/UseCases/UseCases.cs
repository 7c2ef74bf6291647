// Stand-in for the Studio editor (host program, not in this repository): use cases, the Studio's
// multi-step user actions. A plug-in exports a use case manager under IUseCaseManager; the factory
// creates a new one of the asked kind for the view model that starts it.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Core.UseCases
{
    public interface IUseCaseManager
    {
        /// <summary>The view model that started the use case; dialogs open in its window.</summary>
        IViewModel Owner { get; set; }
    }

    public interface IUseCaseFactory
    {
        T CreateUseCaseManager<T>(IViewModel owner) where T : class, IUseCaseManager;
    }

    /// <summary>Moves model parts (namespaces, events, datapool items) into another namespace.</summary>
    public interface IChangeNamespaceManager : IUseCaseManager
    {
        IProjectContext ProjectContext { get; set; }

        /// <summary>The target namespace; null: the user picks it.</summary>
        INamespace Destination { get; set; }

        IEnumerable<IModelPart> ModelParts { get; set; }

        IControlAnchor DialogAnchor { get; set; }

        IEnumerable<IModelPart> MovedModelParts { get; }

        bool CanRun();

        Task Run();
    }

    [Export(typeof(IUseCaseFactory))]
    public class UseCaseFactory : IUseCaseFactory
    {
        private readonly IEnumerable<ExportFactory<IUseCaseManager>> _managers;

        [ImportingConstructor]
        public UseCaseFactory([ImportMany] IEnumerable<ExportFactory<IUseCaseManager>> managers)
        {
            _managers = managers;
        }

        public T CreateUseCaseManager<T>(IViewModel owner) where T : class, IUseCaseManager
        {
            foreach (ExportFactory<IUseCaseManager> factory in _managers)
            {
                ExportLifetimeContext<IUseCaseManager> export = factory.CreateExport();
                if (export.Value is T manager)
                {
                    manager.Owner = owner;
                    return manager;
                }

                export.Dispose();
            }

            throw new InvalidOperationException("No use case manager of type " + typeof(T).Name + " is exported.");
        }
    }
}
