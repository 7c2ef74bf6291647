/*
 * Exported through MEF as a model extension factory; for each runtime model it builds a
 * SceneFactoryExtension bound to that model's dependency container.
 */
using System;
using System.ComponentModel.Composition;
using log4net;
using log4net.Core;

namespace Jaldanex.Guide.Studio.Target.Integration.Rendering
{
    [Export(typeof(IModelExtensionFactory<DependencyContainerHandle>))]
    internal class SceneFactoryExtensionFactory : IModelExtensionFactory<DependencyContainerHandle>
    {
        public Type ExtensionType => typeof(ISceneFactoryExtension);

        public IModelExtension Create(IRuntimeModel model, DependencyContainerHandle container)
        {
            return new SceneFactoryExtension(model, container);
        }
    }
}
