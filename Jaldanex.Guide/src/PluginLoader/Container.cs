using System.ComponentModel.Composition.Hosting;

namespace Jaldanex.Guide.PluginLoader
{
    /// <summary>
    /// The application's composition container, for code that MEF does not construct.
    /// The bootstrapper sets it once the container is built.
    /// </summary>
    public static class Container
    {
        public static CompositionContainer Instance { get; set; }
    }
}
