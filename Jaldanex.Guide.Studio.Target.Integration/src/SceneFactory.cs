/*
 * Wraps a native scene factory that is created from a dependency container handle and driven
 * through ScenesApi calls. Both the factory handle and the container handle are held in
 * HandleStorage and released together on Dispose. The load methods forward lifecycle steps to the
 * native side. They expect the boot configuration first, then the created and model-valid
 * notifications, then Shutdown, as the owning extension calls them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Jaldanex.Guide.Studio.Target.Integration.Scene;
using Jaldanex.Guide.Studio.Target.Integration.Utils;

namespace Jaldanex.Guide.Studio.Target.Integration.Rendering
{
    internal class SceneFactory : ISceneFactory, IDisposable
    {
        public SceneFactory(in DependencyContainerHandle containerHandle)
        {
            ScenesApi.CreateSceneFactory(in containerHandle, out var factoryHandle);
            _factoryHandle = factoryHandle.CreateStorage();
            var container = containerHandle;
            _containerHandle = container.CreateStorage();
        }

        public void LoadSceneConfigurationBoot(in NativeModelConfiguration configuration)
        {
            ScenesApi.LoadSceneConfigurationBoot(_factoryHandle.Handle, in configuration);
        }

        public void LoadCoreCreated() => ScenesApi.LoadCoreCreated(_factoryHandle.Handle);

        public void LoadCoreModelValid() => ScenesApi.LoadCoreModelValid(_factoryHandle.Handle);

        public void Shutdown() => ScenesApi.Shutdown(_factoryHandle.Handle);

        public void Dispose()
        {
            // The factory handle is released before the container handle it was created from.
            _factoryHandle.Dispose();
            _containerHandle.Dispose();
        }

        /// <summary>
        /// Each returned pointer is native memory from the marshaller and must later be passed to
        /// FreeUtf8Strings with the same marshaller.
        /// </summary>
        private static IntPtr[] PinUtf8Strings(IEnumerable<string> strings, ICustomMarshaler marshaller)
        {
            return strings.Select(s => marshaller.MarshalManagedToNative(s)).ToArray();
        }

        private static void FreeUtf8Strings(IEnumerable<IntPtr> strings, ICustomMarshaler marshaller)
        {
            foreach (var stringPtr in strings)
            {
                marshaller.CleanUpNativeData(stringPtr);
            }
        }

        private readonly HandleStorage<SceneFactoryHandle> _factoryHandle;
        private readonly HandleStorage<DependencyContainerHandle> _containerHandle;

    }
}
