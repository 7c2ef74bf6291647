// Stand-in for the target engine (native renderer, not rebuilt here): the scene factory calls of its
// native API. The stand-in hands out factory handles, nothing more.
using System;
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

    public static class ScenesApi
    {
        private static long _lastHandle;

        public static void CreateSceneFactory(in DependencyContainerHandle container, out SceneFactoryHandle factory)
        {
            factory = new SceneFactoryHandle(new IntPtr(Interlocked.Increment(ref _lastHandle)));
        }

        public static void LoadSceneConfigurationBoot(in SceneFactoryHandle factory, in NativeModelConfiguration configuration)
        {
        }

        public static void LoadCoreCreated(in SceneFactoryHandle factory)
        {
        }

        public static void LoadCoreModelValid(in SceneFactoryHandle factory)
        {
        }

        public static void Shutdown(in SceneFactoryHandle factory)
        {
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
