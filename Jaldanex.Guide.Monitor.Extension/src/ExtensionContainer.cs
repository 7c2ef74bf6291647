/*
 * Holds a single composition container that can be set only once, and resolves exported services
 * from it for code that has no direct access to the launcher.
 */
using System;
using System.ComponentModel.Composition.Hosting;

namespace Jaldanex.Guide.Monitor.Extension
{
    internal class ExtensionContainer
    {
        private CompositionContainer _instance;

        public void SetContainer(CompositionContainer container)
        {
            if (_instance != null)
            {
                throw new Exception("instance already set");
            }
            _instance = container;
        }

        public virtual T GetService<T>()
        {
            if (_instance == null)
            {
                throw new InvalidOperationException("Container not set. Is system already initialized?");
            }
            // MEF throws here unless exactly one export of T exists.
            return _instance.GetExportedValue<T>();
        }
    }
}
