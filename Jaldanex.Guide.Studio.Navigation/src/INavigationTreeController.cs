using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.TypeSystem;
using Jaldanex.Guide.Studio.Workbench.ViewModels;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    /// <summary>
    /// The navigation tree controller
    /// </summary>
    public interface INavigationTreeController
    {
        /// <summary>
        /// Initialize the project tree
        /// </summary>
        /// <param name="root">The project model to create the tree from</param>
        /// <param name="builder">The tree builder to use for initialization</param>
        void InitProjectTree(IProject root, INavigationTreeBuilder builder);

        /// <summary>
        /// Initialize the outline tree
        /// </summary>
        /// <param name="modelRoot">The model element to create the outline tree from</param>
        /// <param name="builder">The tree builder to use for initialization</param>
        void InitOutlineTree(IModelElement modelRoot, INavigationTreeBuilder builder);

        /// <summary>
        /// Create a new state machine
        /// </summary>
        /// <param name="tree">The tree</param>
        /// <param name="workbench">The workbench where the project belongs to</param>
        /// <param name="type">The type the new element should belong to</param>
        /// <returns>The new state machine</returns>
        Task<IStateMachine> CreateStateMachineAsync(NavigationTreeViewModel tree, IWorkbenchViewModel workbench, IType type);

        /// <summary>
        /// Create a new dynamic state machine
        /// </summary>
        /// <param name="tree">The tree</param>
        /// <param name="workbench">The workbench where the project belongs to</param>
        /// <param name="type">The type the new element should belong to</param>
        /// <returns>The new dynamic state machine</returns>
        Task<IDynamicStateMachine> CreateDynamicStateMachineAsync(NavigationTreeViewModel tree, IWorkbenchViewModel workbench, IType type);

        /// <summary>
        /// Create a new widget template
        /// </summary>
        /// <param name="tree">The tree</param>
        /// <param name="workbench">The workbench where the project belongs to</param>
        /// <param name="template">The template the new widget should be based on</param>
        /// <returns>The new widget template</returns>
        Task<IWidgetTemplate> CreateWidgetTemplateAsync(NavigationTreeViewModel tree, IWorkbenchViewModel workbench, IWidgetTemplate template);

        /// <summary>
        /// Create a new widget template
        /// </summary>
        /// <param name="tree">The tree</param>
        /// <param name="workbench">The workbench where the project belongs to</param>
        /// <param name="templateType">The template type the new widget should be based on</param>
        /// <returns>The new widget template</returns>
        Task<IWidgetTemplate> CreateWidgetTemplateAsync(NavigationTreeViewModel tree, IWorkbenchViewModel workbench, ITemplateType templateType);

        /// <summary>
        /// Rename an element
        /// </summary>
        /// <param name="projectContext">The project context</param>
        /// <param name="node">The node of the element to be renamed</param>
        /// <param name="name">The new name</param>
        /// <param name="renameMode">The rename mode to be used</param>
        void RenameElement(IProjectContext projectContext, INavigationTreeNodeViewModel node, string name, RenameMode renameMode);

        /// <summary>
        /// Sets the selected element
        /// </summary>
        /// <param name="tree">The tree</param>
        /// <param name="elementToSelect">The element to mark as selected</param>
        /// <returns>The node of the selected element</returns>
        INavigationTreeNodeViewModel SetSelectedElement(NavigationTreeViewModel tree, IModelElement elementToSelect);

        /// <summary>
        /// Checks if an element is filtered
        /// </summary>
        /// <param name="tree">The tree</param>
        /// <param name="modelPart">The element to check</param>
        /// <returns>True if the element is filtered</returns>
        bool IsFiltered(NavigationTreeViewModel tree, IModelPart modelPart);

        /// <summary>
        /// Event to be called once a tree node is created
        /// </summary>
        /// <param name="tree">The tree</param>
        /// <param name="node">The created node</param>
        void OnTreeNodeCreated(NavigationTreeViewModel tree, INavigationTreeNodeViewModel node);

        /// <summary>
        /// Open a new element
        /// </summary>
        /// <param name="modelPart">The element to open</param>
        /// <param name="componentBaseId">The component base id</param>
        /// <param name="workbench">The target workbench</param>
        void OpenInNew(IModelPart modelPart, string componentBaseId, IWorkbenchViewModel workbench);
    }
}
