// Stand-in for the Studio editor (host program, not in this repository): use cases, the Studio's
// multi-step user actions. A plug-in exports a use case manager under IUseCaseManager; the factory
// creates a new one of the asked kind for the view model that starts it.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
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
