/*
 * Extends the launcher's bootstrapper so that the composition container it builds is also recorded
 * in a shared ExtensionContainer, which lets the extension resolve services outside the launcher.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using Jaldanex.Guide.Launcher;

namespace Jaldanex.Guide.Monitor.Extension
{
    internal class ExtensionBootStrapper : Bootstrapper
    {
        private readonly ExtensionContainer _container;

        public ExtensionBootStrapper(IEnumerable<string> pluginFolders, 
            System.Action<CompositionContainer> provideExports,
            ExtensionContainer container)
            : base(pluginFolders, provideExports)
        {
            _container = container;
        }

        protected override CompositionContainer CreateContainer()
        {
            var container = base.CreateContainer();
            // Registration is one-time, so a second call on the same ExtensionContainer throws.
            _container.SetContainer(container);
            return container;
        }
    }
}
