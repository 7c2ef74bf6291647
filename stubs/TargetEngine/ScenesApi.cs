// Stand-in for the target engine (native renderer, not rebuilt here): the scene factory calls of its
// native API. The stand-in keeps the stage each factory reached, nothing more.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Jaldanex.Guide.Studio.Target.Integration.Scene
{
    public readonly struct SceneFactoryHandle : INativeHandle
    {
        public SceneFactoryHandle(IntPtr pointer)
        {
            Pointer = pointer;
        }

        public IntPtr Pointer { get; }
    }

    /// <summary>The boot configuration handed to the native side.</summary>
    public unsafe struct NativeModelConfiguration
    {
        public byte* _modelDescription;
        public int _modelDescriptionLength;
        public byte* _sceneDescription;
        public int _sceneDescriptionLength;
        public byte* _datapoolDescription;
        public int _datapoolDescriptionLength;
        public byte* _actions;
        public int _actionsLength;
        public int _firstViewId;
        public int _secondViewId;
        public int _nextViewId;
        public int _gotoFirstEventId;
        public int _gotoSecondEventId;
    }

    public enum SceneFactoryState
    {
        Created,
        ConfigurationBooted,
        CoreCreated,
        CoreModelValid,
        ShutDown
    }

    public static class ScenesApi
    {
        private static readonly ConcurrentDictionary<IntPtr, SceneFactoryState> Factories = new ConcurrentDictionary<IntPtr, SceneFactoryState>();
        private static long _lastHandle;

        public static void CreateSceneFactory(in DependencyContainerHandle container, out SceneFactoryHandle factory)
        {
            factory = new SceneFactoryHandle(new IntPtr(Interlocked.Increment(ref _lastHandle)));
            Factories[factory.Pointer] = SceneFactoryState.Created;
        }

        public static void LoadSceneConfigurationBoot(in SceneFactoryHandle factory, in NativeModelConfiguration configuration)
        {
            Factories[factory.Pointer] = SceneFactoryState.ConfigurationBooted;
        }

        public static void LoadCoreCreated(in SceneFactoryHandle factory)
        {
            Factories[factory.Pointer] = SceneFactoryState.CoreCreated;
        }

        public static void LoadCoreModelValid(in SceneFactoryHandle factory)
        {
            Factories[factory.Pointer] = SceneFactoryState.CoreModelValid;
        }

        public static void Shutdown(in SceneFactoryHandle factory)
        {
            Factories[factory.Pointer] = SceneFactoryState.ShutDown;
        }

        public static SceneFactoryState GetState(in SceneFactoryHandle factory)
        {
            return Factories[factory.Pointer];
        }
    }

    public interface ISceneFactory
    {
    }
}

namespace Jaldanex.Guide.Studio.Target.Integration.Rendering
{
    public interface ISceneFactoryExtension : IModelExtension
    {
        Scene.ISceneFactory SceneFactory { get; }
    }
}
