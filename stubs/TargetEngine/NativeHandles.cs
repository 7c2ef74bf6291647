// Stand-in for the target engine (native renderer, not rebuilt here): the handles of its objects and the
// storage that releases them.
using System;

namespace Jaldanex.Guide.Studio.Target.Integration
{
    public interface INativeHandle
    {
        IntPtr Pointer { get; }
    }

    public readonly struct DependencyContainerHandle : INativeHandle
    {
        public DependencyContainerHandle(IntPtr pointer)
        {
            Pointer = pointer;
        }

        public IntPtr Pointer { get; }
    }
}

namespace Jaldanex.Guide.Studio.Target.Integration.Utils
{
    /// <summary>Owns a handle until disposed.</summary>
    public sealed class HandleStorage<T> : IDisposable where T : struct, INativeHandle
    {
        public HandleStorage(T handle)
        {
            Handle = handle;
        }

        public T Handle { get; }

        public void Dispose()
        {
        }
    }

    public static class HandleStorageExtensions
    {
        public static HandleStorage<T> CreateStorage<T>(this T handle) where T : struct, INativeHandle
        {
            return new HandleStorage<T>(handle);
        }
    }
}
