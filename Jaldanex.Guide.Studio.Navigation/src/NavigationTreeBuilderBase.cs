/*
 * Builds the view-model nodes of a project navigation tree from model elements. BuildTreeNode
 * picks a private BuildNodeDynamic overload from the element's runtime type. A project maps to its
 * root namespace, whose children are category nodes for state machines, dynamic state machines and
 * templates, and each category carries menu items that create new elements through the tree
 * controller. Element nodes get a header view model, a child factory that delegates to
 * NodeListBuilder, and a context-menu factory. Category, element and transition nodes are reported
 * to TreeController.OnTreeNodeCreated once their header is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Control;
using Jaldanex.Guide.Studio.Converter;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.TypeSystem;
using Jaldanex.Guide.Studio.Misc;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.TargetTypes;
using Jaldanex.Guide.Studio.UiLibrary;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using Prism.Commands;
using System.Windows.Data;

using static Jaldanex.Guide.Studio.StandardTypes.TypeExtensions;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
   internal abstract class NavigationTreeBuilderBase : INavigationTreeBuilder
   {
      //--------------------------------------------------------------------------------
      // Constructor and members
      //--------------------------------------------------------------------------------

      protected NavigationTreeBuilderBase(
         NavigationTreeViewModel tree,
         INavigationTreeController controller,
         IWorkbenchViewModel workbench,
         IDispatcher dispatcher,
         IMenuFactory menuFactory,
         bool hasCategoryContextMenus)
      {
         // The dispatcher is used only when building transition headers, where it is handed to
         // TransitionViewModel.
         _dispatcher = dispatcher;
         _menuFactory = menuFactory;
         // Decides in CreateCategoryNode whether category headers show their create-menu items or
         // an empty menu.
         _hasCategoryContextMenus = hasCategoryContextMenus;
         // Tree and Workbench are passed along with every TreeController call, so the controller
         // knows which tree and workbench the command acts on.
         Tree = tree;
         TreeController = controller;
         Workbench = workbench;
      }

      public NavigationTreeViewModel Tree { get; }
      public INavigationTreeController TreeController { get; }
      public IWorkbenchViewModel Workbench { get; }

      /// <summary>
      /// Read through Workbench on every access rather than cached, so each build uses whatever
      /// context the workbench holds at that moment.
      /// </summary>
      public IProjectContext ProjectContext => Workbench.ProjectContext;

      //--------------------------------------------------------------------------------
      // INavigationTreeBuilder member functions
      //--------------------------------------------------------------------------------

      public virtual INavigationTreeNodeViewModel BuildTreeNode(IModelElement modelElement)
      {
         if (modelElement == null) return new NavigationTreeNodeViewModel(NoChildren, null); // We could use TreeNode.Unknown but that breaks the cohesion
         // The cast to dynamic defers overload resolution to runtime, using the element's actual
         // type; private overloads are reachable because the call is made inside this class. An
         // element matching no specific overload falls to the IModelElement one. If a runtime type
         // implements two overload interfaces and neither is more specific, the runtime binder
         // reports an ambiguous call.
         return BuildNodeDynamic((dynamic) modelElement);
      }

      /// <summary>
      /// Subclasses supply the node list for an element under the given parent; the builders here
      /// take their children from NodeListBuilder instead.
      /// </summary>
      internal abstract NodeListBase CreateNodeList(IModelElement modelElement, INavigationTreeNodeViewModel parent);

      //--------------------------------------------------------------------------------
      // Private members
      //--------------------------------------------------------------------------------

      private readonly IDispatcher _dispatcher;
      private readonly IMenuFactory _menuFactory;
      private readonly bool _hasCategoryContextMenus;

      /// <summary>
      /// Fallback overload: the header is plain text from ScriptToTitleConverter, given the element
      /// and the project context. A result that is not a string becomes null through "as" and then
      /// an empty header. The node is a leaf with no context menu and is not reported to the
      /// controller.
      /// </summary>
      private INavigationTreeNodeViewModel BuildNodeDynamic(IModelElement element)
      {
         var title = new ScriptToTitleConverter().Convert(new object[] {element, ProjectContext}, typeof(string), null, null) as string;
         return new NavigationTreeNodeViewModel(NoChildren, null)
         {
            Header = title ?? string.Empty,
            Element = element
         };
      }

      /// <summary>
      /// A project is shown by its root namespace, so both produce the same category layout.
      /// </summary>
      private INavigationTreeNodeViewModel BuildNodeDynamic(IProject project) => BuildNodeDynamic(project.RootNamespace);

      /// <summary>
      /// The namespace node has no header, element or context menu. Its children come from
      /// CreateCategoryNodes whenever the node invokes the factory it holds.
      /// </summary>
      private INavigationTreeNodeViewModel BuildNodeDynamic(INamespace nspace)
      {
         return new NavigationTreeNodeViewModel(parent => CreateCategoryNodes(parent, nspace), null);
      }

      /// <summary>
      /// Virtual so a subclass can change which categories appear; this base returns three, in this
      /// order.
      /// </summary>
      protected virtual IEnumerable<INavigationTreeNodeViewModel> CreateCategoryNodes(INavigationTreeNodeViewModel parent, INamespace nspace)
      {
         return new[]
         {
            CreateStateMachineCategoryNode(parent, nspace),
            CreateDynamicStateMachineCategoryNode(parent, nspace),
            CreateTemplateCategoryNode(parent, nspace)
         };
      }

      private INavigationTreeNodeViewModel CreateCategoryNode(
         INavigationTreeNodeViewModel parent,
         string title,
         string tooltip,
         string iconKey,
         Func<INavigationTreeNodeViewModel, IEnumerable<INavigationTreeNodeViewModel>> createChildren,
         IEnumerable<IMenuItemViewModel> contextMenuItems)
      {
         // Categories start expanded. No context-menu factory is passed to the node; the
         // category's menu items go on the CategoryViewModel header instead.
         var node = new NavigationTreeNodeViewModel(createChildren, null)
         {
            Parent = parent,
            IsExpanded = true
         };
         // With the flag off, the create items built by the caller are discarded and the category
         // menu is empty.
         var items = _hasCategoryContextMenus ? contextMenuItems : Enumerable.Empty<IMenuItemViewModel>();

         var viewModel =  new CategoryViewModel
         {
            Header = title, 
            Tooltip = tooltip, 
            Icon = iconKey, 
            Items = items, 
            Parent = node
         };
         
         // The header also gets Parent = node, so the category view model can reach the node it
         // belongs to.
         node.Header = viewModel;

         // Called after the header is assigned, so the controller is handed a fully built node.
         TreeController.OnTreeNodeCreated(Tree, node);

         return node;
      }

      //--------------------------------------------------------------------------------
      // State machine category node creation
      //--------------------------------------------------------------------------------

      private INavigationTreeNodeViewModel CreateStateMachineCategoryNode(INavigationTreeNodeViewModel parent, INamespace nspace)
      {
         // Where is lazy, but the ToList two lines down takes a snapshot. A main state machine
         // type registered later does not show up in this menu until the category node is built
         // again.
         var types = ProjectContext.TypeManager.Types.Where(type => type.IsMainStateMachine());
         // One command serves every item in this menu; the type to create arrives as each item's
         // CommandParameter.
         var createStateMachineCommand = new DelegateCommand<IType>(type => TreeController.CreateStateMachineAsync(Tree, Workbench, type));
         var items = types.Select(type => CreateMenuItem(type.DefaultName, createStateMachineCommand, type)).ToList();

         // The children factory gets the category node itself as p, so state machine nodes are
         // parented under the category.
         return CreateCategoryNode(
            parent,
            Resources.Category_Statemachines,
            Resources.Category_Statemachines_Tooltip,
            "Icon.StateMachine-S",
            p => NodeListBuilder.CreateStateMachineCategoryNodes(this, nspace, p),
            items);
      }

      private INavigationTreeNodeViewModel CreateDynamicStateMachineCategoryNode(INavigationTreeNodeViewModel parent, INamespace nspace)
      {
         // Same shape as the state machine category, filtered to dynamic state machine types and
         // using the dynamic creation call.
         var types = ProjectContext.TypeManager.Types.Where(type => type.IsDynamicStateMachine());
         var createStateMachineCommand = new DelegateCommand<IType>(type => TreeController.CreateDynamicStateMachineAsync(Tree, Workbench, type));
         var items = types.Select(type => CreateMenuItem(type.DefaultName, createStateMachineCommand, type)).ToList();

         return CreateCategoryNode(
            parent,
            Resources.Category_DynamicStatemachines,
            Resources.Category_DynamicStatemachines_Tooltip,
            "Icon.StateMachine-S",
            p => NodeListBuilder.CreateDynamicStateMachineCategoryNodes(this, nspace, p),
            items);
      }

      //--------------------------------------------------------------------------------
      // Template category node creation
      //--------------------------------------------------------------------------------

      private INavigationTreeNodeViewModel CreateTemplateCategoryNode(INavigationTreeNodeViewModel parent, INamespace nspace)
      {
         // Menu layout: the categorized widget types, then a separator, then a Templates submenu
         // listing existing templates. The list is an IList so the last two entries can be
         // appended.
         var items = CreateWidgetTypeList();
         var templates = CreateTemplateList();
         // The submenu's own items come from CreateTemplateList, and each carries its own command,
         // so this command's IWidgetTemplate parameter type does not apply to those items.
         var templatesItem = new MenuItemViewModel
         {
            Header = Resources.Category_Templates,
            IsVisible = true,
            Items = templates,
            Command = new DelegateCommand<IWidgetTemplate>(template => TreeController.CreateWidgetTemplateAsync(Tree, Workbench, template)),
            RecognizesAccessKey = false
         };

         items.Add(MenuItemViewModel.Separator);
         items.Add(templatesItem);

         return CreateCategoryNode(
            parent,
            Resources.Category_Templates,
            Resources.Category_Templates_Tooltip,
            "Icon.Template-S",
            p => NodeListBuilder.CreateTemplateCategoryNodes(this, nspace, p),
            items);
      }

      private IList<IMenuItemViewModel> CreateWidgetTypeList()
      {
         var createTemplateCommand = new DelegateCommand<ITemplateType>(type => TreeController.CreateWidgetTemplateAsync(Tree, Workbench, type));
         var templateTypes = GetTemplateTypes();
         // MenuCategorizer returns the types with null entries between groups; the Select below
         // turns each null into a separator.
         var categorized = MenuCategorizer.Categorize(templateTypes);

         return categorized
            .Select(type => type == null ? MenuItemViewModel.Separator : CreateMenuItem(type.DefaultName, createTemplateCommand, type))
            .ToList();
      }

      private IEnumerable<ITemplateType> GetTemplateTypes()
      {
         // OfType already drops null entries, so the null check in IsTemplatableWidgetType only
         // matters if it is called from elsewhere.
         return ProjectContext.TypeManager.Types.OfType<ITemplateType>().Where(IsTemplatableWidgetType);
      }

      private bool IsTemplatableWidgetType(ITemplateType templateType)
      {
         if (templateType == null) return false;
         // A template type counts only if a WidgetTemplateTypePolicy is attached. The cast throws
         // InvalidCastException for a template type that is not also an IValueType.
         return ((IValueType) templateType).GetAttached<WidgetTemplateTypePolicy>() != null;
      }

      private IEnumerable<IMenuItemViewModel> CreateTemplateList()
      {
         // The adapter is built over the project's root-namespace Templates, not the nspace given
         // to the category, with a factory for new menu items and a disposer for removed ones.
         var adapter = new ObservableCollectionAdapter<IMenuItemViewModel, IWidgetTemplate>(
            ProjectContext.Project.RootNamespace.Templates,
            CreateWidgetTemplatMenuItem,
            DisposeWidgetTemplateMenuItem);

         // The default view is the one a WPF binding to this collection shows, so sorting set here
         // applies to the visible submenu. The cast throws if the view is not a
         // ListCollectionView.
         var view = (ListCollectionView) CollectionViewSource.GetDefaultView(adapter);
         view.IsLiveSorting = true;
         // Live sorting on Header moves an item when its header changes, for example after a
         // template is renamed, without rebuilding the menu.
         view.LiveSortingProperties.Add("Header");
         // Items are compared by the string form of Header; an item whose Header is null throws
         // here during sorting.
         view.CustomSort = new DefaultStringComparer(o => ((IMenuItemViewModel) o).Header.ToString());

         return adapter;
      }

      private IMenuItemViewModel CreateWidgetTemplatMenuItem(IWidgetTemplate widgetTemplate)
      {
         // Each template item gets its own parameterless command with the template captured,
         // unlike the shared parameterized commands of the type menus.
         var command = new DelegateCommand(() => TreeController.CreateWidgetTemplateAsync(Tree, Workbench, widgetTemplate));
         return new NamedElementMenuItemViewModel(widgetTemplate)
         {
            Command = command,
            RecognizesAccessKey = false
         };
      }

      /// <summary>
      /// Assumes every item the adapter removes implements IDisposable; any other item makes this
      /// cast throw.
      /// </summary>
      private static void DisposeWidgetTemplateMenuItem(IMenuItemViewModel viewModel)
      {
         ((IDisposable) viewModel).Dispose();
      }

      //--------------------------------------------------------------------------------
      // Element node creation
      //--------------------------------------------------------------------------------

      private INavigationTreeNodeViewModel CreateNamedElementNode(
         INamedModelElement element, 
         Func<INavigationTreeNodeViewModel, IEnumerable<INavigationTreeNodeViewModel>> createChildren,
         Func<INavigationTreeNodeViewModel, IEnumerable<IMenuItemViewModel>> createContextMenuItems = null) 
      {
         // Named elements get a renamable header, while the typed element nodes below get a
         // read-only one.
         var viewModel = new NamedModelElementViewModel(element);

         var node = new NavigationTreeNodeViewModel(createChildren, createContextMenuItems)
         {
            Element = element,
            Header = viewModel
         };

         // Set after the node exists because the lambda captures node; the controller renames
         // through that node using the name and mode from RenameInfo.
         viewModel.RenameCommand = new DelegateCommand<RenameInfo>(info => TreeController.RenameElement(Workbench.ProjectContext, node, info.Name, info.Mode));
         viewModel.Parent = node;
         TreeController.OnTreeNodeCreated(Tree, node);

         return node;
      }

      /// <summary>
      /// Used for states that show a part name from ToPartName instead of their own name, so these
      /// nodes offer no rename command.
      /// </summary>
      private INavigationTreeNodeViewModel CreateTypedElementNode(
         IModelElement element, 
         Func<INavigationTreeNodeViewModel, IEnumerable<INavigationTreeNodeViewModel>> createChildren, 
         Func<INavigationTreeNodeViewModel, IEnumerable<IMenuItemViewModel>> createContextMenuItems = null) 
      {
         var viewModel = new ModelElementViewModel(element, element.ToPartName(ProjectContext));

         var node = new NavigationTreeNodeViewModel(createChildren, createContextMenuItems)
         {
            Element = element,
            Header = viewModel
         };

         viewModel.Parent = node;
         TreeController.OnTreeNodeCreated(Tree, node);

         return node;
      }

      //--------------------------------------------------------------------------------
      // State node creation
      //--------------------------------------------------------------------------------

      private INavigationTreeNodeViewModel BuildNodeDynamic(IInitialState initialState) =>
         CreateTypedElementNode(initialState, parent => NodeListBuilder.CreateInitialStateNodes(this, initialState, parent), DefaultContextMenuItems);

      /// <summary>
      /// A final state is a leaf and always gets no child nodes.
      /// </summary>
      private INavigationTreeNodeViewModel BuildNodeDynamic(IFinalState finalState) =>
         CreateTypedElementNode(finalState, NoChildren, DefaultContextMenuItems);

      /// <summary>
      /// History states list their children through NodeListBuilder under the typed, non-renamable
      /// header.
      /// </summary>
      private INavigationTreeNodeViewModel BuildNodeDynamic(IDeepHistoryState deepHistoryState) =>
         CreateTypedElementNode(deepHistoryState, parent => NodeListBuilder.CreateDeepHistoryStateNodes(this, deepHistoryState, parent), DefaultContextMenuItems);

      private INavigationTreeNodeViewModel BuildNodeDynamic(IShallowHistoryState shallowHistoryState) =>
         CreateTypedElementNode(shallowHistoryState, parent => NodeListBuilder.CreateShallowHistoryStateNodes(this, shallowHistoryState, parent), DefaultContextMenuItems);

      /// <summary>
      /// Choice, compound and dialog states use named nodes, so they can be renamed from the tree.
      /// </summary>
      private INavigationTreeNodeViewModel BuildNodeDynamic(IChoiceState choiceState) =>
         CreateNamedElementNode(choiceState, parent => NodeListBuilder.CreateChoiceStateNodes(this, choiceState, parent), DefaultContextMenuItems);

      private INavigationTreeNodeViewModel BuildNodeDynamic(ICompoundState compoundState) =>
         CreateNamedElementNode(compoundState, parent => NodeListBuilder.CreateCompoundStateNodes(this, compoundState, parent), DefaultContextMenuItems);

      private INavigationTreeNodeViewModel BuildNodeDynamic(IDialogState dialogState) =>
         CreateNamedElementNode(dialogState, parent => NodeListBuilder.CreateDialogStateNodes(this, dialogState, parent), DefaultContextMenuItems);

      //--------------------------------------------------------------------------------
      // Template and widget node creation
      //--------------------------------------------------------------------------------

      private INavigationTreeNodeViewModel BuildNodeDynamic(IWidgetTemplate template) =>
         CreateNamedElementNode(template, p => NodeListBuilder.CreateTemplateNodes(this, template, p), DefaultContextMenuItems);

      /// <summary>
      /// Widgets and template instances use the same named-node pattern as templates, each with its
      /// own NodeListBuilder child list.
      /// </summary>
      private INavigationTreeNodeViewModel BuildNodeDynamic(IBaseWidget widget) =>
         CreateNamedElementNode(widget, parent => NodeListBuilder.CreateBaseWidgetNodes(this, widget, parent), DefaultContextMenuItems);

      private INavigationTreeNodeViewModel BuildNodeDynamic(IWidgetTemplateInstance templateInstance) =>
         CreateNamedElementNode(templateInstance, parent => NodeListBuilder.CreateTemplateInstanceNodes(this, templateInstance, parent), DefaultContextMenuItems);

      //--------------------------------------------------------------------------------
      // Transition node creation
      //--------------------------------------------------------------------------------

      private INavigationTreeNodeViewModel BuildNodeDynamic(ITransitionBase transition) => CreateTransitionNode(transition, DefaultContextMenuItems);
      /// <summary>
      /// A choice transition is built the same way as other transitions, through
      /// CreateTransitionNode.
      /// </summary>
      private INavigationTreeNodeViewModel BuildNodeDynamic(IChoiceTransition transition) => CreateTransitionNode(transition, DefaultContextMenuItems);

      /// <summary>
      /// Transitions are always leaves; their header view model also receives the dispatcher and
      /// project context.
      /// </summary>
      private INavigationTreeNodeViewModel CreateTransitionNode(
         ITransitionBase transition, 
         Func<INavigationTreeNodeViewModel, IEnumerable<IMenuItemViewModel>> createContextMenuItems = null) 
      {
         var node = new NavigationTreeNodeViewModel(NoChildren, createContextMenuItems);
         // Parent is set inside the initializer, where node is already assigned, so the header
         // refers to its own node.
         node.Header = new TransitionViewModel(transition, _dispatcher, ProjectContext)
         {
            Parent = node
         };
         node.Element = transition;

         TreeController.OnTreeNodeCreated(Tree, node);
         return node;
      }

      //--------------------------------------------------------------------------------

      private IMenuItemViewModel CreateMenuItem(string text, ICommand command, object parameter)
      {
         // The parameter goes to CommandParameter so one shared command can tell which type the
         // item stands for.
         return new MenuItemViewModel
         {
            Header = text,
            Command = command,
            CommandParameter = parameter
         };
      }

      //--------------------------------------------------------------------------------

      private IEnumerable<IMenuItemViewModel> DefaultContextMenuItems(INavigationTreeNodeViewModel node)
      {
         // Called per node when that node requests its context menu; the node is passed so the
         // menu's commands act on it.
         return _menuFactory.CreateMenu("navigation-tree-contextmenu", node); // By naming convention the MenuDefinition must be named this way.
      }

      /// <summary>
      /// Shared leaf factory: it ignores its parent and yields no nodes.
      /// </summary>
      private static IEnumerable<INavigationTreeNodeViewModel> NoChildren(INavigationTreeNodeViewModel parent) => Enumerable.Empty<INavigationTreeNodeViewModel>();
   }
}
