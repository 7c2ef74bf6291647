namespace Jaldanex.Guide.Monitor.Ui.Components.Namespace.ViewModels
{
    /// <summary>
    /// A namespace as the panels show it: its name and its path from the root.
    /// </summary>
    internal class NamespaceViewModel : INamespaceViewModel
    {
        public NamespaceViewModel(string name, string path)
        {
            Name = name;
            Path = path;
        }

        public string Name { get; }

        public string Path { get; }

        public override string ToString()
        {
            return Path;
        }
    }
}
