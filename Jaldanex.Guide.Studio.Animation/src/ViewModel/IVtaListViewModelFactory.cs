using System;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Animation.Controller;
using Jaldanex.Guide.Studio.Animation.View;
using Jaldanex.Guide.Studio.Animation.View.FocusScopes;
using Jaldanex.Guide.Studio.Editor.Property.Editor;
using Jaldanex.Guide.Studio.Editor.Property.FactoryStrategies;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Property.Editor;
using Jaldanex.Guide.Studio.PropertiesPanel.Service.FocusScope;
using Jaldanex.Guide.Studio.UiFramework.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Animation.ViewModel {
    internal delegate IVtaListViewModel CreateVtaListViewModel(WidgetOrTemplate source, IViewModel parent);

    internal interface IVtaListViewModelFactory {

        /// <summary>
        /// Create the <see cref="IVtaListHierarchyViewModel" />.
        /// Such a kind of viewmodel handles a list of animations.
        /// <param name="source"></param>
        /// <param name="factory"></param>
        /// <param name="parent"></param>
        /// </summary>
        /// <returns></returns>
        IVtaListHierarchyViewModel CreateVtaListHierarchyViewModel(WidgetOrTemplate source, CreateVtaListViewModel factory, IViewModel parent);

        /// <summary>
        /// Create the <see cref="IVtaListViewModel" />.
        /// Such a kind of viewmodel handles a list of animations.
        /// </summary>
        /// <returns></returns>
        IVtaListViewModel CreateExitAnimationListViewModel(WidgetOrTemplate source, IVtaSelectionProvider selectionProvider, IProjectContext projectContext, IViewModel parent);

        /// <summary>
        /// Create the <see cref="IVtaListViewModel" />.
        /// Such a kind of viewmodel handles a list of animations.
        /// </summary>
        /// <returns></returns>
        IVtaListViewModel CreateEntryAnimationListViewModel(WidgetOrTemplate source, IVtaSelectionProvider selectionProvider, IProjectContext projectContext, IViewModel parent);

        /// <summary>
        /// Create the <see cref="IVtaListViewModel" />.
        /// Such a kind of viewmodel handles a list of animations.
        /// </summary>
        /// <returns></returns>
        IVtaListViewModel CreateChangeAnimationListViewModel(WidgetOrTemplate source, IVtaSelectionProvider selectionProvider, IProjectContext projectContext, IViewModel parent);

        /// <summary>
        /// Create the <see cref="IVtaListViewModel" />.
        /// Such a kind of viewmodel handles a list of animations.
        /// </summary>
        /// <returns></returns>
        IVtaListViewModel CreatePopupOnAnimationListViewModel(WidgetOrTemplate source, IVtaSelectionProvider selectionProvider, IProjectContext projectContext, IViewModel parent);

        /// <summary>
        /// Create the <see cref="IVtaListViewModel" />.
        /// Such a kind of viewmodel handles a list of animations.
        /// </summary>
        /// <returns></returns>
        IVtaListViewModel CreatePopupOffAnimationListViewModel(WidgetOrTemplate source, IVtaSelectionProvider selectionProvider, IProjectContext projectContext, IViewModel parent);

        /// <summary>
        /// Create a <see cref="IEntryAnimationViewModel"/> (normal animation) instance.
        /// </summary>
        /// <param name="entryAnimation"></param>
        /// <param name="projectContext"></param>
        /// <param name="changeOrderAction"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        IEntryAnimationViewModel CreateEntryAnimationViewModel(IEntryAnimation entryAnimation, IProjectContext projectContext, Action<IViewTransitionAnimation, int> changeOrderAction, IViewModel parent);


        /// <summary>
        /// Create a <see cref="IExitAnimationViewModel"/> instance.
        /// </summary>
        /// <param name="exitAnimation"></param>
        /// <param name="projectContext"></param>
        /// <param name="changeOrderAction"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        IExitAnimationViewModel CreateExitAnimationViewModel(IExitAnimation exitAnimation, IProjectContext projectContext, Action<IViewTransitionAnimation, int> changeOrderAction, IViewModel parent);

        /// <summary>
        /// Create a <see cref="IChangeAnimationViewModel"/> (change animation) instance.
        /// </summary>
        /// <param name="changeAnimation"></param>
        /// <param name="source"></param>
        /// <param name="projectContext"></param>
        /// <param name="changeOrderAction"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        IChangeAnimationViewModel CreateChangeAnimationViewModel(IChangeAnimation changeAnimation,
                                                                 WidgetOrTemplate source,
                                                                 IProjectContext projectContext,
                                                                 Action<IViewTransitionAnimation, int> changeOrderAction,
                                                                 IViewModel parent);

        /// <summary>
        /// Create a <see cref="IPopupOnAnimationViewModel"/> (popup on animation) instance.
        /// </summary>
        /// <param name="popupOnAnimation"></param>
        /// <param name="projectContext"></param>
        /// <param name="changeOrderAction"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        IPopupOnAnimationViewModel CreatePopupOnAnimationViewModel(IPopupOnAnimation popupOnAnimation, IProjectContext projectContext, Action<IViewTransitionAnimation, int> changeOrderAction, IViewModel parent);


        /// <summary>
        /// Create a <see cref="IPopupOffAnimationViewModel"/> (popup off animation) instance.
        /// </summary>
        /// <param name="popupOffAnimation"></param>
        /// <param name="projectContext"></param>
        /// <param name="changeOrderAction"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        IPopupOffAnimationViewModel CreatePopupOffAnimationViewModel(IPopupOffAnimation popupOffAnimation, IProjectContext projectContext, Action<IViewTransitionAnimation, int> changeOrderAction, IViewModel parent);
    }
}
