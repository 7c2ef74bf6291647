namespace Jaldanex.Guide.Studio.Namespaces.ViewModels
{
    /// <summary>
    /// Which elements a panel with a <see cref="NamespaceSelectorViewModel"/> lists.
    /// </summary>
    public enum NamespaceFilter
    {
        /// <summary>The elements assigned to the selected namespace.</summary>
        SelectedNamespace,

        /// <summary>The elements of the selected namespace and of the namespaces below it.</summary>
        IncludeSubnamespaces,

        /// <summary>The elements of all namespaces.</summary>
        AllNameSpaces
    }
}
