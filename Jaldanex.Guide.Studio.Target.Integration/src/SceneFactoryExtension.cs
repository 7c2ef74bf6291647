/*
 * Plugs the native scene factory into a runtime model's lifecycle. On Init it subscribes to the
 * model's stage adapter and translates each entered stage into the matching scene factory call.
 * BeginRendering sends the boot configuration, SceneCreated and ModelLoaded send the two load
 * notifications, and EndOfLife shuts the factory down. On BeginRendering the model's description
 * byte arrays are pinned and passed to the native side as pointer and length pairs. Dispose
 * unsubscribes before releasing the native factory, so no stage event can reach a disposed factory
 * afterwards.
 */
using log4net;

using Jaldanex.Guide.Studio.Target.Integration.Lifecycle;
using Jaldanex.Guide.Studio.Target.Integration.Scene;

namespace Jaldanex.Guide.Studio.Target.Integration.Rendering
{
    internal class SceneFactoryExtension : AbstractModelExtension, ISceneFactoryExtension
    {
        private readonly SceneFactory _sceneFactory;

        public ISceneFactory SceneFactory => _sceneFactory;

        /// <summary>
        /// The native factory is created at once from the container, but nothing is sent to it
        /// until the stage adapter reports BeginRendering.
        /// </summary>
        public SceneFactoryExtension(IRuntimeModel model, DependencyContainerHandle container) : base(model)
        {
            _sceneFactory = new SceneFactory(in container);
        }

        public override void Init()
        {
            base.Init();

            var stageAdapter = Model.GetModelLifecycleExtension().StageAdapter;
            stageAdapter.StageEntered += OnStageEntered;
        }

        public override void Dispose()
        {
            var stageAdapter = Model.GetModelLifecycleExtension().StageAdapter;
            stageAdapter.StageEntered -= OnStageEntered;

            // Released before base.Dispose so the model is still reachable while the extension
            // tears down.
            _sceneFactory.Dispose();

            base.Dispose();
        }

        private void OnStageEntered(object sender, StageAdapterEventArgs args)
        {
            switch (args.Stage)
            {
                case StageAdapterStage.BeginRendering:
                    InitSceneFactory();
                    break;
                case StageAdapterStage.SceneCreated:
                    _sceneFactory.LoadCoreCreated();
                    break;
                case StageAdapterStage.ModelLoaded:
                    _sceneFactory.LoadCoreModelValid();
                    break;
                case StageAdapterStage.EndOfLife:
                    _sceneFactory.Shutdown();
                    break;
                // Stages other than these four are ignored.
                default:
                    break;
            }
        }

        private unsafe void InitSceneFactory()
        {
            Logger.Debug("InitSceneFactory");
            var config = Model.Configuration;

            // The pointers are valid only while the arrays stay pinned, so the native struct is
            // built and LoadSceneConfigurationBoot is called inside the fixed block. An empty
            // description array yields a null pointer, which still pairs with its length of 0.
            fixed (byte* modelDescrPtr = config.ModelDescription)
            fixed (byte* sceneDescrPtr = config.SceneDescription)
            {
                var nativeConfig = new NativeModelConfiguration()
                {
                    // Note: datapoolDescription and actions are not yet used
                    _modelDescription = modelDescrPtr,
                    _modelDescriptionLength = config.ModelDescription.Length,
                    _sceneDescription = sceneDescrPtr,
                    _sceneDescriptionLength = config.SceneDescription.Length,
                    _datapoolDescription = null,
                    _datapoolDescriptionLength = 0,
                    _actions = null,
                    _actionsLength = 0,
                    _firstViewId = config.FirstViewId,
                    _secondViewId = config.SecondViewId,
                    _nextViewId = config.NextViewId,
                    _gotoFirstEventId = config.GotoFirstEventId,
                    _gotoSecondEventId = config.GotoSecondEventId
                };

                _sceneFactory.LoadSceneConfigurationBoot(in nativeConfig);
            }
        }

        private static readonly ILog Logger = LogManager.GetLogger(typeof(SceneFactoryExtension));
    }
}
