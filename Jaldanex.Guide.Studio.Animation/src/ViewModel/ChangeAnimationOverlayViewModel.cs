/*
 * Builds the dialog model that offers destinations for a change animation as a tree with one root
 * header node. The root holds state-machine category nodes listing dialog views and a "Templates"
 * category listing view templates. The tree is built once in the constructor, so `Nodes` does not
 * follow later project edits. A selection arriving through `SelectionChangedCommand` sets
 * `SelectedNode` and refreshes whether `AcceptCommand` can run. Accepting or closing first marks
 * the overlay as closing and then runs the matching callback, which receives this instance so it
 * can read `SelectedNode`.
 */
namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;

    using Jaldanex.Guide.Studio.Animation;
    using Jaldanex.Guide.Studio.AnimationEditor;
    using Jaldanex.Guide.Studio.Model.Elements;
    using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
    using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
    using Jaldanex.Guide.Studio.Model.Elements.Templates;
    using Jaldanex.Guide.Studio.Model.Elements.Widget;
    using Jaldanex.Guide.Ui;
    using Jaldanex.Guide.Ui.Misc;
    using Jaldanex.Guide.Ui.Mvvm;
    using Jaldanex.Guide.Ui.Views;
    using Jaldanex.Guide.Utilities;

    using Prism.Commands;

    [ViewType(typeof(OverlayDialog))]
    internal class ChangeAnimationOverlayViewModel : OverlayDialogViewModel
    {
        /// <summary>
        /// Used only for project-wide lookups of state machines and templates.
        /// </summary>
        private readonly IProjectContext _projectContext;

        /// <summary>
        /// Holds null whenever the incoming selection is not a tree node.
        /// </summary>
        private WidgetOrTemplateTreeNodeViewModel _selectedNode;
        private string _filterText;

        public ChangeAnimationOverlayViewModel(IProjectContext projectContext, WidgetOrTemplate source)
        {
            Precondition.IsNotNull(projectContext, nameof(projectContext));
            Precondition.IsNotNull(source, nameof(source));

            this._projectContext = projectContext;
            this.SourceViewName = source.Element.Name;

            // `AcceptCommand` is enabled only while `CanAccept` holds; `OnSelectionChanged`
            // re-raises its `CanExecuteChanged` so the button state follows the selection.
            this.AcceptCommand = new DelegateCommand(this.Accept, this.CanAccept);
            this.CloseCommand = new DelegateCommand(this.Close);
            this.SelectionChangedCommand = new DelegateCommand<object>(this.OnSelectionChanged);

            // This runs last because `CreateTree` also sets `HasNodes`.
            this.Nodes = this.CreateTree(source);
        }

        /// <summary>
        /// Runs after `SetClosingOverlay`; a null callback is skipped.
        /// </summary>
        public Action<ChangeAnimationOverlayViewModel> AcceptCallback { get; set; }

        public Action<ChangeAnimationOverlayViewModel> DiscardCallback { get; set; }

        public ICommand CloseCommand { get; }

        public ICommand AcceptCommand { get; }

        public ICommand SelectionChangedCommand { get; }

        public IEnumerable<WidgetOrTemplateTreeNodeViewModel> Nodes { get; }

        public string SourceViewName { get; }

        /// <summary>
        /// Set once in `CreateTree`; it is true when at least one category kept children.
        /// </summary>
        public bool HasNodes { get; private set; }

        public WidgetOrTemplateTreeNodeViewModel SelectedNode
        {
            get => this._selectedNode;
            set => this.SetProperty(ref this._selectedNode, value);
        }

        public string FilterText
        {
            get => this._filterText;
            set
            {
                // `SetProperty` reports whether the value actually changed, so setting the same
                // text again does not re-run the filter.
                if (this.SetProperty(ref this._filterText, value))
                {
                    this.UpdateFilter(new FilterQuery(value));
                }
            }
        }

        private IEnumerable<WidgetOrTemplateTreeNodeViewModel> CreateTree(WidgetOrTemplate source)
        {
            var root = WidgetOrTemplateTreeNodeViewModel.FromHeader(Resources.ChangeAnimationOverlay_Destinations, this);
            root.Children = this.CreateNodes(source).ToList();
            root.IsExpanded = true;
            // `Children` has already been materialized with `ToList`, so `Any` does not rebuild
            // the categories.
            this.HasNodes = root.Children.Any();

            return new[] { root };
        }

        private IEnumerable<WidgetOrTemplateTreeNodeViewModel> CreateNodes(WidgetOrTemplate source)
        {
            // A widget source yields at most one category, for its nearest
            // `IStateMachine<Haptic>`. A template source yields one category for each such state
            // machine in the project.
            var stateMachineNodes = source.Match(
                this.CreateStateMachineNodesForView,
                this.CreateStateMachineNodesForTemplate);

            var templateNodes = new[]
            {
                this.CreateTemplateNode(),
            };

            // Drops null and empty categories. For example, a state machine whose only dialog
            // state shows the source view ends up with no children and is removed, and the
            // Templates category disappears when the project has no view templates.
            return stateMachineNodes.Concat(templateNodes).Where(IsValidCategoryNode);
        }

        private static bool IsValidCategoryNode(WidgetOrTemplateTreeNodeViewModel categoryNode)
        {
            return categoryNode != null && categoryNode.Children.Any();
        }

        private IEnumerable<WidgetOrTemplateTreeNodeViewModel> CreateStateMachineNodesForView(IWidget view)
        {
            var stateMachine = view.GetNearest<IStateMachine<Haptic>>();

            if (stateMachine is null)
            {
                yield break;
            }

            yield return this.CreateStateMachineNode(stateMachine, view);
        }

        private IEnumerable<WidgetOrTemplateTreeNodeViewModel> CreateStateMachineNodesForTemplate(IWidgetTemplate template)
        {
            // `OfType` keeps only state machines of the `Haptic` kind; the resulting categories
            // are sorted by header.
            var result = from sm in this._projectContext.Project.GetAllStateMachines().OfType<IStateMachine<Haptic>>()
                         select this.CreateStateMachineNode(sm);

            return result.OrderBy(smn => smn.Header, DefaultStringComparer.DefaultInstance);
        }

        /// <summary>
        /// `sourceView` stays null for template sources, so `GetViews` then excludes no dialog.
        /// </summary>
        private WidgetOrTemplateTreeNodeViewModel CreateStateMachineNode(
            IStateMachine<Haptic> stateMachine,
            IWidget sourceView = null)
        {
            var stateMachineNode = WidgetOrTemplateTreeNodeViewModel.FromHeader(stateMachine.Name, this);
            stateMachineNode.Children = this.CreateChildren(GetViews(stateMachine, sourceView), stateMachineNode);
            stateMachineNode.IsExpanded = true;

            return stateMachineNode;
        }

        private static IEnumerable<WidgetOrTemplate> GetViews(IModelElement stateMachine, IWidget sourceView)
        {
            // Skips dialogs equal to the source view so that a view is never offered as its own
            // destination; the static `Equals` tolerates null on either side.
            return from ds in stateMachine.Collect<IDialogState>()
                   where !Equals(ds.Dialog, sourceView)
                   select WidgetOrTemplate.FromWidget(ds.Dialog);
        }

        private WidgetOrTemplateTreeNodeViewModel CreateTemplateNode()
        {
            var templateNode = WidgetOrTemplateTreeNodeViewModel.FromHeader("Templates", this);
            templateNode.Children = this.CreateChildren(this.GetViewTemplates(), templateNode);
            templateNode.IsExpanded = true;

            return templateNode;
        }

        private IEnumerable<WidgetOrTemplate> GetViewTemplates()
        {
            // Only templates whose root element is a view are offered.
            return from t in this._projectContext.Project.GetAllTemplates()
                   where t.Root.IsView()
                   select WidgetOrTemplate.FromTemplate(t);
        }

        private IEnumerable<WidgetOrTemplateTreeNodeViewModel> CreateChildren(
            IEnumerable<WidgetOrTemplate> childElements,
            WidgetOrTemplateTreeNodeViewModel parent)
        {
            // `ToList` fixes one set of node instances. Otherwise each enumeration would call
            // `FromElement` again, and expansion or filter state would be lost.
            return (from child in childElements
                    select WidgetOrTemplateTreeNodeViewModel.FromElement(child, parent)).OrderBy(
                        evm => evm.Header,
                        DefaultStringComparer.DefaultInstance).ToList();
        }

        private void OnSelectionChanged(object selection)
        {
            // The `as` cast turns a non-node selection into null, which disables accept.
            this.SelectedNode = selection as WidgetOrTemplateTreeNodeViewModel;
            ((DelegateCommand)this.AcceptCommand).RaiseCanExecuteChanged();
        }

        private bool CanAccept()
        {
            // Accept needs a selected node that carries `Data`. A null selection or a node without
            // data keeps it disabled.
            return this.SelectedNode?.Data != null;
        }

        private void Accept()
        {
            this.SetClosingOverlay();
            this.AcceptCallback?.Invoke(this);
        }

        private void Close()
        {
            this.SetClosingOverlay();
            this.DiscardCallback?.Invoke(this);
        }

        private void UpdateFilter(FilterQuery filterQuery)
        {
            // `Nodes` holds only the root created in `CreateTree`, so the query goes to that
            // single node.
            foreach (WidgetOrTemplateTreeNodeViewModel node in this.Nodes)
            {
                node.UpdateFilter(filterQuery);
            }
        }
    }
}
