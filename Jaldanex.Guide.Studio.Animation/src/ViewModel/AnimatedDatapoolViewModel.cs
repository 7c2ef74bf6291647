/*
 * Backs one datapool item that the curves of an animation container animate. The constructor takes
 * the animation target as a datapool link and subscribes to its item's PropertyChanged so the
 * display name follows the item's name. It also sets up the menu of curve types that can animate
 * the item and sets the display name. The edit command opens a datapool link dialog; accepting it
 * relinks every curve to the chosen item in one model action, then closes and disposes the dialog.
 * Dispose removes the item listener that the constructor added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Prism.Commands;
using Jaldanex.Guide.Studio.Editor.Property.Links;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.TargetTypes;
using Jaldanex.Guide.Studio.TypeSystem;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;
using Jaldanex.Guide.Ui.Virtualization;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using System.Threading.Tasks;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Represents view model of animated datapool.<br/>
    /// This view model can not be presented as model, but only used internally.<br/>
    /// The lifecycle of this view model is depending on the lifecycle of animated widgets input animation target.
    /// </summary>
    internal class AnimatedDatapoolViewModel : AnimatedPropertyViewModelBase
    {
        private readonly IProjectContext _projectContext;
        private readonly IDatapoolLinkController _datapoolLinkController;
        private readonly IWindowManager _windowManager;
        private readonly IWidgetService _widgetService;
        private readonly IAnimationContainerViewModelInternal _animationContainerViewModel;
        private readonly DatapoolLinkModelValue _animationTarget;

        /// <summary>
        /// Decides if Edit animation curve and remove link of animation shall be rendered or not
        /// </summary>
        public override bool ShowEditActions => true;

        /// <summary>
        /// Resolves the icon key of animated datapool
        /// </summary>
        public override string IconKey => "Icon.Datapool-S";

        /// <summary>
        /// Initializes a new instance of the <see cref="AnimatedDatapoolViewModel"/> class.
        /// </summary>
        public AnimatedDatapoolViewModel(
            IProjectContext projectContext,
            IWidget animationContainer,
            IEnumerable<AnimationCurveViewModel> curves,
            ModelValue animationTarget,
            IDatapoolLinkController datapoolLinkController,
            IWindowManager windowManager,
            IWidgetService widgetService,
            IAnimationContainerViewModelInternal animationContainerViewModel)
            : base(projectContext, animationContainer, animationTarget, curves)
        {
            _projectContext = projectContext;
            _datapoolLinkController = datapoolLinkController;
            _windowManager = windowManager;
            _widgetService = widgetService;
            _animationContainerViewModel = animationContainerViewModel;
            // Every other member reads _animationTarget.Item through null-forgiving access, so
            // construction expects a datapool link whose item is already set.
            _animationTarget = animationTarget.As<DatapoolLinkModelValue>("animationTarget");

            EditAnimationCurveCommand = new DelegateCommand<object>(OnEditAnimationCurveCommand);
            // The subscription is made before the display name is set, so a rename from here on
            // refreshes the name.
            SubscribeAnimationTargetListeners();
            // GetCompatibleCurves is an iterator, so this stores a lazy sequence: curve types are
            // resolved and filtered each time the menu enumerates it, not during construction.
            CompatibleCurves = GetCompatibleCurves();
            UpdateDisplayName();
        }

        /// <summary>
        /// Must stay paired with DisposeItemListeners; an attached handler would keep this view
        /// model reachable from the datapool item.
        /// </summary>
        private void SubscribeAnimationTargetListeners()
        {
            _animationTarget!.Item!.PropertyChanged += OnTargetChanged;
        }

        private IEnumerable<IMenuItemViewModel> GetCompatibleCurves()
        {
            IEnumerable<IWidgetType> curveTypes = CurveUtils.GetCurveTypes(ProjectContext);
            IDpItem datapoolItem = _animationTarget.Item!;
            IType datapoolType = datapoolItem.ResolveType(ProjectContext);
            foreach (IWidgetType curveType in curveTypes)
            {
                ITypeMember member = CurveUtils.GetTargetMember(curveType);
                // Only curve types whose target member can accept a value of the item's type
                // produce a menu entry; the others are skipped silently.
                if (member.Type!.IsAssignableFrom(datapoolType))
                {
                    // Since C# 5, each foreach iteration has its own curveType variable, so each
                    // command creates its own curve type and not the last one in the list.
                    DelegateCommand curveCreationCommand = new DelegateCommand(() => CreateCurve(curveType, datapoolItem!));
                    yield return new MenuItemViewModel
                    {
                        Header = curveType.DefaultName,
                        Command = curveCreationCommand
                    };
                }
            }
        }

        /// <summary>
        /// The creation callback sets the new curve's target to the datapool item within the same
        /// model session that creates the widget.
        /// </summary>
        private async void CreateCurve(IWidgetType curveType, IDpItem datapoolItem)
        {
            IWidget curveWidget = await ModelAction.Execute(ProjectContext, session => _widgetService.CreateWidget(
                session,
                ProjectContext,
                AnimationContainer,
                curveType,
                null!,
                0,
                0,
                -1,
                w => CurveUtils.SetCurveTargetToDatapool(w, datapoolItem)));
            // Runs after the await, so the new curve exists when it is selected and put into
            // rename mode.
            _animationContainerViewModel.SelectCurve(curveWidget);
            _animationContainerViewModel.ActivateRenameCurve(curveWidget);
        }

        private void OnEditAnimationCurveCommand(object? obj)
        {
            // Marks this row as selected before the overlay opens.
            IsSelected = true;
            DatapoolLinkViewModel linkViewModel = _datapoolLinkController.CreateOverlayToChangeAnimate(_projectContext, _animationTarget!.Item!);
            linkViewModel.AcceptCallback = AcceptDatapoolLink;
            // Discarding closes the dialog with a false result; accepting goes through
            // AcceptDatapoolLink, which closes it with true.
            linkViewModel.DiscardCallback = model => DiscardDatapoolLink(dialogResult: false, model);
            linkViewModel.DialogAnchor = obj;
            // The workbench view model found from this one is passed to ShowDialog as the dialog's
            // owner.
            IWorkbenchViewModel workspaceViewModel = this.FindTypedViewModel<IWorkbenchViewModel>()!;
            _windowManager.ShowDialog(linkViewModel, workspaceViewModel);
        }

        private void DiscardDatapoolLink(bool dialogResult, DatapoolLinkViewModel viewModel)
        {
            _windowManager.SetDialogResultAndCloseWindow(dialogResult, viewModel);
            viewModel.Dispose();
        }

        private async void AcceptDatapoolLink(DatapoolLinkViewModel viewModel)
        {
            // The selected entry is assumed to be a VirtualListItem wrapping a
            // DpItemValueViewModel; any other selection type throws an InvalidCastException here.
            IDpItem datapoolItem = ((VirtualListItem<DpItemValueViewModel>)viewModel.SelectedItem!).Data!.DatapoolItem!;
            // The link is written and awaited before the dialog is closed and disposed, so the
            // selected item is read while the dialog is still alive.
            await SetDatapoolLink(datapoolItem);
            DiscardDatapoolLink(dialogResult: true, viewModel);
        }

        private Task SetDatapoolLink(IDpItem targetItem)
        {
            return ModelAction.Execute(_projectContext, session =>
            {
                // ToList takes a snapshot, so the loop does not enumerate Curves while the
                // relinking it performs may update that collection.
                foreach (AnimationCurveViewModel curveModel in Curves.ToList())
                {
                    // Each curve's target is found by the property name "target" and pointed at
                    // the new item, with null for the last argument.
                    IWidgetPropertyHandle targetProperty = curveModel.Curve.FindPropertyByName("target");
                    _widgetService.SetDatapoolLink(session, ProjectContext, curveModel.Curve, targetProperty, targetItem, null);
                }
            });
        }

        internal override ModelSelection? GetSelection()
        {
            // Selecting this row selects the animated datapool item itself.
            return ModelSelection.FromParts(_animationTarget.Item!);
        }

        private void OnTargetChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a Name change alters the display name; a null event argument is ignored.
            if (e?.PropertyName == "Name")
            {
                UpdateDisplayName();
            }
        }

        public override void Dispose()
        {
            // Detaches from the item before the base class releases its own state.
            DisposeItemListeners();
            base.Dispose();
        }

        private void DisposeItemListeners()
        {
            _animationTarget!.Item!.PropertyChanged -= OnTargetChanged;
        }

        private string CreateDisplayName()
        {
            IDpItem item = _animationTarget!.Item!;
            // A null part name falls back to an empty string, so DisplayName is never null.
            return item!.ToPartName(ProjectContext) ?? "";
        }

        private void UpdateDisplayName()
        {
            DisplayName = CreateDisplayName();
        }
    }
}
