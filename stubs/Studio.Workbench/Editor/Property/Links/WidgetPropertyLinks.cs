// Stand-in for the Studio editor (host program, not in this repository): the overlays that choose a widget
// property: to animate it (with the curve types beside) or to let curves animate another property. The
// overlay lists the properties of the widgets of a widget tree.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Editor.Property.Element;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.TargetTypes;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.Views;

namespace Jaldanex.Guide.Studio.Editor.Property.Element
{
    /// <summary>A property of a widget (or of a widget's feature).</summary>
    public class WidgetPropertyViewModel : ViewModel
    {
        public WidgetPropertyViewModel(IPropertyContainer propertyContainer, IWidgetPropertyHandle property, IProjectContext projectContext)
        {
            PropertyContainer = propertyContainer;
            Property = property;
            Name = propertyContainer.ToPartName(projectContext) + "." + property.Name;
        }

        public IPropertyContainer PropertyContainer { get; }

        public IWidgetPropertyHandle Property { get; }

        public string Name { get; }
    }
}

namespace Jaldanex.Guide.Studio.Editor.Property.Links
{
    [ViewType(typeof(OverlayDialog))]
    public class WidgetPropertyLinkViewModel : AbstractLinkViewModel
    {
        private object _selectedItem;
        private Action<WidgetPropertyLinkViewModel> _discardCallback;

        public WidgetPropertyLinkViewModel(IProjectContext projectContext, IWidget widgetTree, IPropertyContainer selectedContainer,
            IWidgetPropertyHandle selectedProperty, object additionalContent)
            : base(projectContext)
        {
            Title = "Animated Properties";
            AdditionalContent = additionalContent;
            Items = Widgets(widgetTree)
                .SelectMany(widget => widget.GetProperties().Where(p => widget.GetPropertyValue(p).ResolveType(projectContext) != null)
                    .Select(p => new WidgetPropertyViewModel(widget, p, projectContext)))
                .ToList();
            _selectedItem = Items.FirstOrDefault(item => Equals(item.PropertyContainer, selectedContainer) && Equals(item.Property, selectedProperty));
        }

        /// <summary>The properties that may be animated.</summary>
        public IReadOnlyList<WidgetPropertyViewModel> Items { get; }

        public object SelectedItem
        {
            get => _selectedItem;
            set
            {
                SetProperty(ref _selectedItem, value);
                RaiseCanAcceptChanged();
            }
        }

        public Action<WidgetPropertyLinkViewModel> AcceptCallback { get; set; }

        public new Action<WidgetPropertyLinkViewModel> DiscardCallback
        {
            get => _discardCallback;
            set
            {
                _discardCallback = value;
                base.DiscardCallback = value == null ? (Action<AbstractLinkViewModel>)null : viewModel => value((WidgetPropertyLinkViewModel)viewModel);
            }
        }

        protected override bool CanAccept()
        {
            return SelectedItem is WidgetPropertyViewModel && (!(AdditionalContent is CurvesOverlayViewModel curves) || curves.SelectedItem != null);
        }

        protected override void Accept() => AcceptCallback?.Invoke(this);

        private static IEnumerable<IWidget> Widgets(IWidget widget)
        {
            return widget == null ? Enumerable.Empty<IWidget>() : new[] { widget }.Concat(widget.GetChildren().SelectMany(Widgets));
        }
    }

    /// <summary>The curve types to animate a property with.</summary>
    public class CurvesOverlayViewModel : ViewModel
    {
        private CurveTypeViewModel _selectedItem;

        public CurvesOverlayViewModel(IProjectContext projectContext)
        {
            Items = CurveUtils.GetCurveTypes(projectContext).Select(type => new CurveTypeViewModel(type)).ToList();
        }

        public IReadOnlyList<CurveTypeViewModel> Items { get; }

        public CurveTypeViewModel SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }
    }

    public class CurveTypeViewModel
    {
        public CurveTypeViewModel(IWidgetType type)
        {
            Type = type;
        }

        public IWidgetType Type { get; }

        public string Name => Type.DefaultName;
    }

    public interface IWidgetPropertyLinkController
    {
        /// <summary>An overlay to choose another property of the widget tree the target lies in (the animation container's curves animate it).</summary>
        WidgetPropertyLinkViewModel CreateOverlay(IPropertyContainer target, IWidgetPropertyHandle property, IProjectContext projectContext, IWidget animationContainer);
    }

    public interface IAnimationPropertyLinkController
    {
        /// <summary>An overlay to choose a property of the widget tree to animate, with the additional content (the curve types) beside.</summary>
        WidgetPropertyLinkViewModel CreateOverlayForAnimationEditor(IWidget widgetTree, IWidgetPropertyHandle property, IProjectContext projectContext,
            object additionalContent, IWidget animationContainer);
    }

    [Export(typeof(IWidgetPropertyLinkController))]
    [Export(typeof(IAnimationPropertyLinkController))]
    public class WidgetPropertyLinkController : IWidgetPropertyLinkController, IAnimationPropertyLinkController
    {
        public WidgetPropertyLinkViewModel CreateOverlay(IPropertyContainer target, IWidgetPropertyHandle property, IProjectContext projectContext, IWidget animationContainer)
        {
            IWidget tree = target.ToHierarchy().OfType<IWidget>().FirstOrDefault();
            return new WidgetPropertyLinkViewModel(projectContext, tree, target, property, null);
        }

        public WidgetPropertyLinkViewModel CreateOverlayForAnimationEditor(IWidget widgetTree, IWidgetPropertyHandle property, IProjectContext projectContext,
            object additionalContent, IWidget animationContainer)
        {
            return new WidgetPropertyLinkViewModel(projectContext, widgetTree, null, property, additionalContent);
        }
    }
}
