// Stand-in for the Studio editor (host program, not in this repository): creating, ordering, re-targeting,
// copying and deleting view transition animations and curves in a write session. A source's configuration
// is created with its first animation.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Session;

namespace Jaldanex.Guide.Studio.Model.Actions.Widget
{
    public interface IVtaService
    {
        IViewTransitionAnimation CreateEntryAnimation(IWriteSession session, IProjectContext projectContext, WidgetOrTemplate source);

        IViewTransitionAnimation CreateExitAnimation(IWriteSession session, IProjectContext projectContext, WidgetOrTemplate source);

        IViewTransitionAnimation CreatePopupOnAnimation(IWriteSession session, IProjectContext projectContext, WidgetOrTemplate source);

        IViewTransitionAnimation CreatePopupOffAnimation(IWriteSession session, IProjectContext projectContext, WidgetOrTemplate source);

        IViewTransitionAnimation CreateChangeAnimation(IWriteSession session, IProjectContext projectContext, WidgetOrTemplate source, WidgetOrTemplate target);

        /// <summary>Moves the animation to the index in its list.</summary>
        void ChangeOrderForAnimation(IWriteSession session, IProjectContext projectContext, IViewTransitionAnimation animation, int order);

        void SetChangeAnimationTarget(IWriteSession session, IProjectContext projectContext, IChangeAnimation changeAnimation, WidgetOrTemplate target);
    }

    [Export(typeof(IVtaService))]
    public class VtaService : IVtaService
    {
        public const string ANIMATION_CONTAINER_TYPE = "GtfAnimationContainer";

        public IViewTransitionAnimation CreateEntryAnimation(IWriteSession session, IProjectContext projectContext, WidgetOrTemplate source)
        {
            var configuration = GetConfiguration(projectContext, source);
            return Add(session, configuration.EntryAnimations, new EntryAnimation(CreateContainer("EntryAnimation", configuration.EntryAnimations)), configuration);
        }

        public IViewTransitionAnimation CreateExitAnimation(IWriteSession session, IProjectContext projectContext, WidgetOrTemplate source)
        {
            var configuration = GetConfiguration(projectContext, source);
            return Add(session, configuration.ExitAnimations, new ExitAnimation(CreateContainer("ExitAnimation", configuration.ExitAnimations)), configuration);
        }

        public IViewTransitionAnimation CreatePopupOnAnimation(IWriteSession session, IProjectContext projectContext, WidgetOrTemplate source)
        {
            var configuration = GetConfiguration(projectContext, source);
            return Add(session, configuration.PopupOnAnimations, new PopupOnAnimation(CreateContainer("PopupOnAnimation", configuration.PopupOnAnimations)), configuration);
        }

        public IViewTransitionAnimation CreatePopupOffAnimation(IWriteSession session, IProjectContext projectContext, WidgetOrTemplate source)
        {
            var configuration = GetConfiguration(projectContext, source);
            return Add(session, configuration.PopupOffAnimations, new PopupOffAnimation(CreateContainer("PopupOffAnimation", configuration.PopupOffAnimations)), configuration);
        }

        public IViewTransitionAnimation CreateChangeAnimation(IWriteSession session, IProjectContext projectContext, WidgetOrTemplate source, WidgetOrTemplate target)
        {
            var configuration = GetConfiguration(projectContext, source);
            var animation = new ChangeAnimation(CreateContainer("ChangeAnimation", configuration.ChangeAnimations), target?.Root);
            return Add(session, configuration.ChangeAnimations, animation, configuration);
        }

        public void ChangeOrderForAnimation(IWriteSession session, IProjectContext projectContext, IViewTransitionAnimation animation, int order)
        {
            var list = (IList)AnimationModel.ListOf(animation);
            list.Remove(animation);
            list.Insert(System.Math.Max(0, System.Math.Min(order, list.Count)), animation);
            session.Save(animation.Parent);
        }

        public void SetChangeAnimationTarget(IWriteSession session, IProjectContext projectContext, IChangeAnimation changeAnimation, WidgetOrTemplate target)
        {
            ((ChildOrReference<Elements.Widget.IWidget>)changeAnimation.Target).Value = target?.Root;
            session.Save(changeAnimation);
        }

        private static IViewTransitionAnimationConfiguration GetConfiguration(IProjectContext projectContext, WidgetOrTemplate source)
        {
            var configurations = projectContext.Project.RootNamespace.ViewTransitionAnimationConfigurations;
            var configuration = configurations.FindConfiguration(source);
            if (configuration == null)
            {
                configuration = new ViewTransitionAnimationConfiguration(source.Root) { Parent = projectContext.Project.RootNamespace };
                configurations.Add(configuration);
            }

            return configuration;
        }

        private static Elements.Widget.Widget CreateContainer<T>(string name, IEnumerable<T> siblings) where T : IViewTransitionAnimation
        {
            string unique = ModelNames.MakeUnique(name, siblings.Select(s => s.Animation.Name));
            return new Elements.Widget.Widget(ANIMATION_CONTAINER_TYPE) { Name = unique };
        }

        private static IViewTransitionAnimation Add<T>(IWriteSession session, IList<T> list, T animation, IViewTransitionAnimationConfiguration configuration)
            where T : IViewTransitionAnimation
        {
            ((InMemoryPropertyContainer)(object)animation).Parent = configuration;
            list.Add(animation);
            session.SaveHierarchy(animation);
            return animation;
        }
    }

    /// <summary>Copying and removing the in-memory animations and curves.</summary>
    public static class AnimationModel
    {
        /// <summary>The list of the configuration (by default the animation's own) for animations of the animation's kind.</summary>
        public static IList ListOf(IViewTransitionAnimation animation, IViewTransitionAnimationConfiguration configuration = null)
        {
            configuration = configuration ?? (IViewTransitionAnimationConfiguration)animation.Parent;
            return animation is IEntryAnimation ? (IList)configuration.EntryAnimations
                : animation is IExitAnimation ? (IList)configuration.ExitAnimations
                : animation is IChangeAnimation ? (IList)configuration.ChangeAnimations
                : animation is IPopupOnAnimation ? (IList)configuration.PopupOnAnimations : (IList)configuration.PopupOffAnimations;
        }

        public static bool CanCopy(IModelElement element)
        {
            return element is IViewTransitionAnimation || (element is Elements.Widget.IWidget widget && CurveUtils.IsCurve(widget));
        }

        /// <summary>A curve goes into an animation container; an animation beside another animation, into the list of its own kind.</summary>
        public static bool CanPaste(IModelElement copied, IModelElement target)
        {
            return copied is IViewTransitionAnimation ? target is IViewTransitionAnimation : target is Elements.Widget.IWidget && CanCopy(copied);
        }

        public static IModelElement Paste(IWriteSession session, IModelElement copied, IModelElement target)
        {
            if (copied is IViewTransitionAnimation animation)
            {
                var configuration = (IViewTransitionAnimationConfiguration)target.Parent;
                var list = ListOf(animation, configuration);
                var siblings = list.Cast<IViewTransitionAnimation>().Select(a => a.Animation.Name);
                var container = Service.WidgetCopy.Copy(animation.Animation);
                container.Name = ModelNames.MakeUnique(container.Name, siblings);
                ViewTransitionAnimation copy = animation is IChangeAnimation change ? new ChangeAnimation(container, change.Target.Value)
                    : animation is IEntryAnimation ? new EntryAnimation(container)
                    : animation is IExitAnimation ? new ExitAnimation(container)
                    : animation is IPopupOnAnimation ? (ViewTransitionAnimation)new PopupOnAnimation(container) : new PopupOffAnimation(container);
                copy.Parent = configuration;
                list.Add(copy);
                session.SaveHierarchy(copy);
                return copy;
            }

            var parent = (Elements.Widget.IWidget)target;
            var curve = Service.WidgetCopy.Copy((Elements.Widget.IWidget)copied);
            curve.Name = ModelNames.MakeUnique(curve.Name, parent.GetChildren().Select(c => c.Name));
            curve.Parent = parent;
            parent.GetChildren().Add(curve);
            session.SaveHierarchy(curve);
            return curve;
        }

        /// <summary>Takes an animation from its list, or a widget from its parent's children.</summary>
        public static void Remove(IWriteSession session, IModelElement element)
        {
            if (element is IViewTransitionAnimation animation)
            {
                ListOf(animation).Remove(animation);
                session.Save(animation.Parent);
            }
            else if (element is Elements.Widget.IWidget widget && widget.Parent is Elements.Widget.IWidget parent)
            {
                parent.GetChildren().Remove(widget);
                session.Save(parent);
            }
        }
    }
}
