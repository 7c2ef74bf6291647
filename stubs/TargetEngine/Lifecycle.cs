// Stand-in for the target engine (native renderer, not rebuilt here): the stages the runtime model goes
// through, announced by its lifecycle extension.
using System;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Target.Integration.Lifecycle
{
    public enum StageAdapterStage
    {
        BeginRendering,
        SceneCreated,
        ModelLoaded,
        EndOfLife
    }

    public class StageAdapterEventArgs : EventArgs
    {
        public StageAdapterEventArgs(StageAdapterStage stage)
        {
            Stage = stage;
        }

        public StageAdapterStage Stage { get; }
    }

    public class StageAdapter
    {
        public event EventHandler<StageAdapterEventArgs> StageEntered;

        public void Enter(StageAdapterStage stage)
        {
            StageEntered?.Invoke(this, new StageAdapterEventArgs(stage));
        }
    }

    public interface IModelLifecycleExtension : IModelExtension
    {
        StageAdapter StageAdapter { get; }
    }

    public class ModelLifecycleExtension : AbstractModelExtension, IModelLifecycleExtension
    {
        public ModelLifecycleExtension(IRuntimeModel model) : base(model)
        {
        }

        public StageAdapter StageAdapter { get; } = new StageAdapter();
    }

    [Export(typeof(IModelExtensionFactory<DependencyContainerHandle>))]
    public class ModelLifecycleExtensionFactory : IModelExtensionFactory<DependencyContainerHandle>
    {
        public Type ExtensionType => typeof(IModelLifecycleExtension);

        public IModelExtension Create(IRuntimeModel model, DependencyContainerHandle container)
        {
            return new ModelLifecycleExtension(model);
        }
    }

    public static class ModelLifecycleExtensions
    {
        public static IModelLifecycleExtension GetModelLifecycleExtension(this IRuntimeModel model)
        {
            return model.GetExtension<IModelLifecycleExtension>();
        }
    }
}
