// Stand-in for the target engine (native renderer, not rebuilt here): boots the runtime model of a project
// with every exported model extension (renderer, scene factory, lifecycle) and runs it through the boot
// stages; the Studio sets the result as the project context's RuntimeModel.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Target.Integration.Lifecycle;

namespace Jaldanex.Guide.Studio.Target.Integration
{
    [Export(typeof(TargetRuntime))]
    public class TargetRuntime
    {
        private readonly IEnumerable<IModelExtensionFactory<DependencyContainerHandle>> _factories;

        [ImportingConstructor]
        public TargetRuntime([ImportMany] IEnumerable<IModelExtensionFactory<DependencyContainerHandle>> factories)
        {
            _factories = factories;
        }

        public IRuntimeModel Boot(RuntimeModelConfiguration configuration)
        {
            var model = new RuntimeModel<DependencyContainerHandle>(_factories, new DependencyContainerHandle(new IntPtr(1)), configuration);
            StageAdapter stages = model.GetModelLifecycleExtension().StageAdapter;
            stages.Enter(StageAdapterStage.BeginRendering);
            stages.Enter(StageAdapterStage.SceneCreated);
            stages.Enter(StageAdapterStage.ModelLoaded);
            return model;
        }

        public void Shutdown(IRuntimeModel model)
        {
            model.GetModelLifecycleExtension()?.StageAdapter.Enter(StageAdapterStage.EndOfLife);
            (model as IDisposable)?.Dispose();
        }
    }
}
