// Stand-in for the Studio editor (host program, not in this repository): view transition animations. A
// view or a view template (the source) has one configuration in the project's root namespace, with lists of
// entry, exit, change, popup-on and popup-off animations. Each animation holds an animation container
// widget, whose children are the curves; a change animation also names its destination (target).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.TargetTypes;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements.Widget
{
    /// <summary>A child element or a reference to an element held elsewhere.</summary>
    public interface IChildOrReference<out T> : IModelElement where T : class
    {
        T Value { get; }
    }

    public interface IViewTransitionAnimationConfiguration : IModelElement
    {
        /// <summary>The root widget of the view or template whose animations these are.</summary>
        IChildOrReference<IWidget> Source { get; }

        IList<IEntryAnimation> EntryAnimations { get; }

        IList<IExitAnimation> ExitAnimations { get; }

        IList<IChangeAnimation> ChangeAnimations { get; }

        IList<IPopupOnAnimation> PopupOnAnimations { get; }

        IList<IPopupOffAnimation> PopupOffAnimations { get; }
    }

    /// <summary>An animation; its properties hold e.g. its condition.</summary>
    public interface IViewTransitionAnimation : IPropertyContainer
    {
        /// <summary>The animation container widget; its children are the curves.</summary>
        IWidget Animation { get; }
    }

    public interface IEntryAnimation : IViewTransitionAnimation
    {
    }

    public interface IExitAnimation : IViewTransitionAnimation
    {
    }

    public interface IPopupOnAnimation : IViewTransitionAnimation
    {
    }

    public interface IPopupOffAnimation : IViewTransitionAnimation
    {
    }

    public interface IChangeAnimation : IViewTransitionAnimation
    {
        /// <summary>The root widget of the destination view or template.</summary>
        IChildOrReference<IWidget> Target { get; }
    }

    public static class ViewTransitionAnimationExtensions
    {
        private static readonly ConditionalWeakTable<INamespace, ModelList<IViewTransitionAnimationConfiguration>> Configurations =
            new ConditionalWeakTable<INamespace, ModelList<IViewTransitionAnimationConfiguration>>();

        extension(INamespace @namespace)
        {
            /// <summary>The animation configurations of the views and templates (held by the root namespace).</summary>
            public IList<IViewTransitionAnimationConfiguration> ViewTransitionAnimationConfigurations =>
                Configurations.GetValue(@namespace, _ => new ModelList<IViewTransitionAnimationConfiguration>());
        }

        extension(IModelPart part)
        {
            /// <summary>The part's parent element (a property's: its widget; a text location's: its script or trigger list), or null.</summary>
            public IModelPart Parent => part is ReferencePart reference ? reference.Parent
                : part is WidgetPropertyHandle property ? property.Parent
                : part is Script.TextLocationPart location ? location.Parent : (part as IModelElement)?.Parent;
        }

        public static IEnumerable<IViewTransitionAnimationConfiguration> GetAllVtaConfigurations(this IProject project)
        {
            return project.RootNamespace.ViewTransitionAnimationConfigurations;
        }

        public static IViewTransitionAnimationConfiguration FindConfiguration(this IEnumerable<IViewTransitionAnimationConfiguration> configurations,
            WidgetOrTemplate source)
        {
            return source == null ? null : configurations.FirstOrDefault(c => Equals(c.Source.Value, source.Root));
        }

        public static WidgetOrTemplate ConvertTargetToWidgetOrTemplate(this IChangeAnimation changeAnimation)
        {
            return WidgetOrTemplate.FromRoot(changeAnimation.Target?.Value);
        }

        /// <summary>The roots of the views and templates whose widgets the animation's curves may animate.</summary>
        public static IEnumerable<IModelPart> GetValidLinkContexts(this IViewTransitionAnimation animation)
        {
            var configuration = (IViewTransitionAnimationConfiguration)animation.Parent;
            yield return configuration.Source.Value;
            if (animation is IChangeAnimation change && change.Target?.Value != null)
            {
                yield return change.Target.Value;
            }
        }

        /// <summary>The view or template the widget belongs to, or null.</summary>
        public static INamedModelElement GetVtaTemplateOrWidget(this IModelElement element)
        {
            for (IModelElement current = element; current != null; current = current.Parent)
            {
                if (current is IWidgetTemplate template && template.Root.IsView())
                {
                    return template;
                }

                if (current is IWidget widget && widget.IsView() && !(widget.Parent is IWidgetTemplate))
                {
                    return widget;
                }
            }

            return null;
        }

        /// <summary>The template and the templates its root is an instance of, the template first.</summary>
        public static IEnumerable<IWidgetTemplate> GetTemplateHierarchy(this IWidgetTemplate template)
        {
            for (IWidgetTemplate current = template; current != null; current = (current.Root as IWidgetTemplateInstance)?.Template)
            {
                yield return current;
            }
        }

        /// <summary>The templates a view is an instance of.</summary>
        public static IEnumerable<IWidgetTemplate> GetTemplateHierarchy(this IWidget widget)
        {
            return (widget as IWidgetTemplateInstance)?.Template?.GetTemplateHierarchy() ?? Enumerable.Empty<IWidgetTemplate>();
        }

        public static bool IsVtaTemplateInstance(this IWidgetTemplateInstance instance)
        {
            return instance.Template?.Root.IsView() == true;
        }

        public static IEnumerable<IWidgetTemplate> GetAllTemplates(this IProject project)
        {
            return project.Collect<IWidgetTemplate>();
        }

        /// <summary>The widget a property container (a widget or a feature of one) belongs to.</summary>
        public static IWidget GetWidget(this IPropertyContainer container)
        {
            return container.GetNearest<IWidget>();
        }

        public static bool IsView(this IWidget widget)
        {
            return widget?.WidgetType?.Name == TypeExtensions.VIEW;
        }
    }

    /// <summary>The stand-in's in-memory configuration and animations.</summary>
    public class ViewTransitionAnimationConfiguration : InMemoryPropertyContainer, IViewTransitionAnimationConfiguration
    {
        public ViewTransitionAnimationConfiguration(IWidget source)
        {
            Source = new ChildOrReference<IWidget>(source) { Parent = this };
        }

        public IChildOrReference<IWidget> Source { get; }

        public IList<IEntryAnimation> EntryAnimations { get; } = new ModelList<IEntryAnimation>();

        public IList<IExitAnimation> ExitAnimations { get; } = new ModelList<IExitAnimation>();

        public IList<IChangeAnimation> ChangeAnimations { get; } = new ModelList<IChangeAnimation>();

        public IList<IPopupOnAnimation> PopupOnAnimations { get; } = new ModelList<IPopupOnAnimation>();

        public IList<IPopupOffAnimation> PopupOffAnimations { get; } = new ModelList<IPopupOffAnimation>();

        public override IType ResolveType(IProjectContext projectContext) => projectContext.TypeManager.FindType("vta_configuration");
    }

    public class ChildOrReference<T> : InMemoryPropertyContainer, IChildOrReference<T> where T : class
    {
        private T _value;

        public ChildOrReference(T value)
        {
            _value = value;
        }

        public T Value
        {
            get => _value;
            set
            {
                _value = value;
                RaisePropertyChanged(nameof(Value));
            }
        }

        public override IType ResolveType(IProjectContext projectContext) => null;
    }

    public abstract class ViewTransitionAnimation : InMemoryPropertyContainer, IViewTransitionAnimation
    {
        protected ViewTransitionAnimation(IWidget animation)
        {
            Animation = animation;
            animation.Parent = this;
        }

        public IWidget Animation { get; }

        public override IType ResolveType(IProjectContext projectContext) => projectContext.TypeManager.FindType("vta");
    }

    public class EntryAnimation : ViewTransitionAnimation, IEntryAnimation
    {
        public EntryAnimation(IWidget animation) : base(animation)
        {
        }
    }

    public class ExitAnimation : ViewTransitionAnimation, IExitAnimation
    {
        public ExitAnimation(IWidget animation) : base(animation)
        {
        }
    }

    public class PopupOnAnimation : ViewTransitionAnimation, IPopupOnAnimation
    {
        public PopupOnAnimation(IWidget animation) : base(animation)
        {
        }
    }

    public class PopupOffAnimation : ViewTransitionAnimation, IPopupOffAnimation
    {
        public PopupOffAnimation(IWidget animation) : base(animation)
        {
        }
    }

    public class ChangeAnimation : ViewTransitionAnimation, IChangeAnimation
    {
        public ChangeAnimation(IWidget animation, IWidget target) : base(animation)
        {
            Target = new ChildOrReference<IWidget>(target) { Parent = this };
        }

        public IChildOrReference<IWidget> Target { get; }
    }
}
