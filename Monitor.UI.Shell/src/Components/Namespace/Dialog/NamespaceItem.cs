namespace Jaldanex.Guide.Monitor.Ui.Components.Namespace.Dialog
{
    /// <summary>
    /// An item offered in the namespace select dialog: its name and the id of its namespace.
    /// </summary>
    public class NamespaceItem
    {
        public NamespaceItem(string name, string namespaceId)
        {
            Name = name;
            NamespaceId = namespaceId;
        }

        public string Name { get; }

        public string NamespaceId { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
