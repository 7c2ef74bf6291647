using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Editor.Property.Element;
using Jaldanex.Guide.Studio.Editor.Property.Links;
using Jaldanex.Guide.Studio.ModelUtils;
using Jaldanex.Guide.Studio.TargetTypes;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Prism.Commands;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.TypeSystem;
using Jaldanex.Guide.Studio.Workbench.ViewModels;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Represents a <see cref="AnimatedPropertyViewModelBase"/> target by a widget property
    /// </summary>
    internal class AnimatedPropertyViewModel : AnimatedPropertyViewModelBase
    {
        #region Private Members

        private readonly IWidgetPropertyLinkController _widgetPropertyLinkController;
        private readonly IWindowManager _windowManager;
        private readonly IWidgetService _widgetService;
        private readonly IAnimationContainerViewModelInternal _container;

        /// <summary>
        /// The animation target of this view model.
        /// We know it is a property from the model, therefore we can directly cast here
        /// </summary>
        private readonly PropertyLinkModelValue _animationTarget;

        #endregion

        #region Overrides

        /// <inheritdoc />
        public override bool ShowEditActions => true;

        /// <inheritdoc />
        public override string IconKey => "Icon.Widget-S";

        #endregion

        #region Life cycle

        /// <inheritdoc />
        public AnimatedPropertyViewModel(IProjectContext projectContext, IWidget animationContainer, IEnumerable<AnimationCurveViewModel> curves, ModelValue animationTarget, 
            IWidgetPropertyLinkController widgetPropertyLinkController, IWindowManager windowManager, IWidgetService widgetService, IAnimationContainerViewModelInternal container) : base(projectContext, animationContainer, animationTarget, curves)
        {
            _widgetPropertyLinkController = widgetPropertyLinkController;
            _windowManager = windowManager;
            _widgetService = widgetService;
            _container = container;
            _animationTarget = animationTarget as PropertyLinkModelValue;
            EditAnimationCurveCommand = new DelegateCommand<object>(OnEditAnimationCurveCommand);

            SubscribeAnimationTargetListeners();

            CompatibleCurves = GetCompatibleCurves();
            UpdateDisplayName();
        }

        #endregion

        #region Widget events

        /// <summary>
        /// Subscribes the included property changed handlers for the ViewModel updates.
        /// </summary>
        private void SubscribeAnimationTargetListeners()
        {
            _animationTarget.Target.PropertyChanged += OnTargetChanged;
            _animationTarget.Property.PropertyChanged += OnTargetPropertyChanged;
        }

        #endregion

        #region Compatible Curves

        /// <summary>
        /// Gets all curves which are supported for the selected target property
        /// </summary>
        /// <returns></returns>
        private IEnumerable<IMenuItemViewModel> GetCompatibleCurves()
        {
            IEnumerable<IWidgetType> curvesList = CurveUtils.GetCurveTypes(ProjectContext);
            IPropertyContainer propertyContainer = _animationTarget.Target;
            IWidgetPropertyHandle widgetProperty = _animationTarget.Property;
            IType propertyType = propertyContainer.GetPropertyValue(widgetProperty).ResolveType(ProjectContext);

            foreach (IWidgetType curveType in curvesList)
            {
                ITypeMember curveTargetType = CurveUtils.GetTargetMember(curveType);
                if (curveTargetType.Type.IsAssignableFrom(propertyType))
                {
                    DelegateCommand createCommand = new DelegateCommand(() => CreateCurve(curveType, propertyContainer, widgetProperty));
                    yield return new MenuItemViewModel
                    {
                        Header = curveType.DefaultName,
                        Command = createCommand
                    };
                }
            }
        }

        /// <summary>
        /// Creates a curve with the given property as target.
        /// </summary>
        /// <param name="curveType">The type of the curve, which will be created</param>
        /// <param name="target">The target to which the curve should be linked</param>
        /// <param name="targetProperty">The target property to which the curve should be linked</param>
        private async void CreateCurve(IWidgetType curveType, IPropertyContainer target, IWidgetPropertyHandle targetProperty)
        {
            IWidget curveContainer = await ModelAction.Execute(ProjectContext, session =>
                _widgetService.CreateWidget(
                    session,
                    ProjectContext,
                    AnimationContainer,
                    curveType,
                    null,
                    0,
                    0,
                    -1,
                    c =>
                    {
                        CurveUtils.SetCurveTargetToWidgetProperty(target, targetProperty, c);
                    }));
            _container.SelectCurve(curveContainer);
            _container.ActivateRenameCurve(curveContainer);
        }

        #endregion

        #region Widget property link controller

        /// <summary>
        /// Triggers the opening of the <see cref="WidgetPropertyLinkViewModel"/> based on the given anchor
        /// </summary>
        /// <param name="anchor">An anchor from the UI, from which the <see cref="WidgetPropertyLinkViewModel"/> is opened</param>
        private void OnEditAnimationCurveCommand(object anchor)
        {
            IsSelected = true;
            WidgetPropertyLinkViewModel viewModel = _widgetPropertyLinkController.CreateOverlay(_animationTarget.Target, _animationTarget.Property, ProjectContext,
                _container.WidgetAnimationContainer);
            viewModel.AcceptCallback = AcceptWidgetPropertyLink;
            viewModel.DiscardCallback = DiscardWidgetPropertyLink;
            viewModel.DialogAnchor = anchor;
            _windowManager.ShowDialog(viewModel, this.FindTypedViewModel<IWorkbenchViewModel>());
        }

        /// <summary>
        /// Closes the <see cref="WidgetPropertyLinkViewModel"/> <paramref name="viewModel"/> with a positive <see cref="DialogResult"/> <see langword="true"/>
        /// </summary>
        /// <param name="viewModel">The <see cref="WidgetPropertyLinkViewModel"/> which should be closed</param>
        private async void AcceptWidgetPropertyLink(WidgetPropertyLinkViewModel viewModel)
        {
            if (viewModel.SelectedItem is WidgetPropertyViewModel selectedItem)
            {
                await SetTargetValue(selectedItem);
                _windowManager.SetDialogResultAndCloseWindow(true, viewModel);
                viewModel.Dispose();
                _container.SelectWidgetProperty(selectedItem.PropertyContainer, selectedItem.Property);
            }
        }

        /// <summary>
        /// Sets the target value of all curves within this view model with the <paramref name="selectedItem"/>
        /// </summary>
        /// <param name="selectedItem">The target value for all curves</param>
        private Task SetTargetValue(WidgetPropertyViewModel selectedItem)
        {
            return ModelAction.Execute(ProjectContext, session =>
            {
                foreach (var curveViewModel in Curves.ToList())
                {
                    IWidgetPropertyHandle targetProperty = curveViewModel.Curve.FindPropertyByName("target");
                    _widgetService.SetWidgetPropertyLink(session, ProjectContext, curveViewModel.Curve, targetProperty, selectedItem.PropertyContainer, selectedItem.Property);
                }
            });
        }

        /// <summary>
        /// Closes the <see cref="WidgetPropertyLinkViewModel"/> <paramref name="viewModel"/> with a negative <see cref="DialogResult"/> <see langword="false"/>
        /// </summary>
        /// <param name="viewModel">The <see cref="WidgetPropertyLinkViewModel"/> which should be closed</param>
        private void DiscardWidgetPropertyLink(WidgetPropertyLinkViewModel viewModel)
        {
            _windowManager.SetDialogResultAndCloseWindow(false, viewModel);
            viewModel.Dispose();
        }

        #endregion

        #region Events

        /// <summary>
        /// This method is called, when the target of this view model is changed. This method depicts the <see cref="AnimatedPropertyViewModelBase.DisplayName"/>.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Property that changed</param>
        private void OnTargetChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e?.PropertyName?.ToLower() == "name")
            {
                UpdateDisplayName();
            }
        }

        /// <summary>
        /// This method is called, when the target property of this view model is changed. This method depicts the <see cref="AnimatedPropertyViewModelBase.DisplayName"/>.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Property that changed</param>
        private void OnTargetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(WidgetPropertyHandle.Name))
            {
                UpdateDisplayName();
            }
        }

        #endregion

        #region Overrides of Object

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            AnimatedPropertyViewModel other;
            return (other = obj as AnimatedPropertyViewModel) != null &&
                   Equals(_animationTarget, other.AnimationTarget) &&
                   Equals(AnimationContainer, other.AnimationContainer);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = _animationTarget.GetHashCode();
                hashCode = (hashCode * 397) ^ (AnimationContainer != null ? AnimationContainer.GetHashCode() : 0);
                return hashCode;
            }
        }

        #endregion

        #region Overrides of AnimatedPropertyViewModelBase

        /// <inheritdoc />
        internal override ModelSelection GetSelection()
        {
            return ModelSelection.FromParts(_animationTarget.Property);
        }

        #endregion

        #region Disposable

        /// <inheritdoc />
        public override void Dispose()
        {
            DisposeWidgetListeners();
            base.Dispose();
        }

        /// <summary>
        /// Unsubscribes the included listeners.
        /// </summary>
        private void DisposeWidgetListeners()
        {
            _animationTarget.Target.PropertyChanged -= OnTargetChanged;
            _animationTarget.Property.PropertyChanged -= OnTargetPropertyChanged;
        }

        #endregion

        #region Display Name

        /// <summary>
        /// Returns the name of the animation target ("&lt;Widget&gt;.&lt;Property&gt;")
        /// </summary>
        private string CreateDisplayName()
        {
            IModelElement containerElement = _animationTarget.Target.GetWidget().GetVtaTemplateOrWidget();
            string containerName = containerElement.ToPartName(ProjectContext);
            string propertyName = _animationTarget.Property.ToPartName(ProjectContext);
            return containerName + "." + propertyName;
        }

        /// <summary>
        /// Updates the display of the <see cref="AnimatedPropertyViewModelBase.DisplayName"/>
        /// </summary>
        private void UpdateDisplayName()
        {
            DisplayName = CreateDisplayName();
        }

        #endregion
    }
}
