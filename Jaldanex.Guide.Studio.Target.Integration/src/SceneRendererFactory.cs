/*
 * Exported through MEF as a model extension factory that builds a SceneRenderer for each runtime
 * model. The dispatcher, task manager and exporter are imported once into this shared factory. The
 * same instances are then handed to every renderer it creates, together with the model and its
 * dependency container.
 */
using System;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Exporter;
using Jaldanex.Guide.Studio.TaskManager;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Target.Integration.Rendering
{
    [Export(typeof(IModelExtensionFactory<DependencyContainerHandle>))]
    internal class SceneRendererFactory : IModelExtensionFactory<DependencyContainerHandle>
    {
        private readonly IDispatcher _dispatcher;
        private readonly ITaskManager _taskManager;
        private readonly IExporter _exporter;

        public Type ExtensionType => typeof(ISceneRenderer);

        [ImportingConstructor]
        public SceneRendererFactory(IDispatcher dispatcher, ITaskManager taskManager, IExporter exporter)
        {
            _dispatcher = dispatcher;
            _taskManager = taskManager;
            _exporter = exporter;
        }

        public IModelExtension Create(IRuntimeModel model, DependencyContainerHandle container)
        {
            return new SceneRenderer(model, container, _dispatcher, _taskManager, _exporter);
        }
    }
}
