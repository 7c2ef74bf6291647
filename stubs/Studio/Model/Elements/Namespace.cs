// Stand-in for the Studio editor (host program, not in this repository): namespaces, the folders of a
// project's model that hold sub-namespaces, events and datapool items, and the names and places of the
// model's parts.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.ObjectDatabase;

namespace Jaldanex.Guide.Studio.Model.Elements
{
    /// <summary>A part of the model; it tells of changes of its properties.</summary>
    public interface IModelPart : INotifyPropertyChanged
    {
    }

    public interface INamedElement : INamedModelElement, IModelPart
    {
    }

    public interface INamespace : INamedElement
    {
        IList<INamespace> Namespaces { get; }

        IModelList<IEvent> Events { get; }

        IModelList<IDpItem> DpItems { get; }

        IList<StateMachine.IStateMachine> StateMachines { get; }

        IList<IWidgetTemplate> Templates { get; }
    }

    [Flags]
    public enum NameFlags
    {
        None = 0,
        Name = 1,
        CanonicalName = 2
    }

    /// <summary>A list of an element's children of one kind, telling of its changes.</summary>
    public class ModelList<T> : ObservableCollection<T>, IModelList<T>
    {
        public IList<T> Items => this;
    }

    public class Namespace : ModelElement, INamespace
    {
        public const string TYPE = "namespace";

        private readonly ModelList<INamespace> _namespaces;
        private readonly ModelList<IEvent> _events;
        private readonly ModelList<IDpItem> _dpItems;

        public Namespace(ObjectId id, string name) : base(id, name, TYPE)
        {
            _namespaces = CreateList<INamespace>();
            _events = CreateList<IEvent>();
            _dpItems = CreateList<IDpItem>();
        }

        public IList<INamespace> Namespaces => _namespaces;

        public IModelList<IEvent> Events => _events;

        public IModelList<IDpItem> DpItems => _dpItems;

        public IList<StateMachine.IStateMachine> StateMachines => _stateMachines ?? (_stateMachines = CreateList<StateMachine.IStateMachine>());

        public IList<IWidgetTemplate> Templates => _templates ?? (_templates = CreateList<IWidgetTemplate>());

        private ModelList<StateMachine.IStateMachine> _stateMachines;
        private ModelList<IWidgetTemplate> _templates;

        /// <summary>Adds a namespace, event, datapool item, state machine or template to the list of its kind.</summary>
        public void AddPart(IModelPart part)
        {
            switch (part)
            {
                case INamespace @namespace:
                    Add(_namespaces, @namespace);
                    break;
                case IEvent @event:
                    Add(_events, @event);
                    break;
                case IDpItem item:
                    Add(_dpItems, item);
                    break;
                case StateMachine.IStateMachine stateMachine:
                    Add((ModelList<StateMachine.IStateMachine>)StateMachines, stateMachine);
                    break;
                case IWidgetTemplate template:
                    Add((ModelList<IWidgetTemplate>)Templates, template);
                    break;
                default:
                    throw new ArgumentException("A namespace holds namespaces, events, datapool items, state machines and templates.", nameof(part));
            }
        }
    }

    public static class ModelPartExtensions
    {
        /// <summary>The part itself or its nearest ancestor of that kind, or null.</summary>
        public static T GetNearest<T>(this IModelPart part) where T : class
        {
            for (IModelPart current = part; current != null; current = current.Parent)
            {
                if (current is T found)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>The namespace that holds the part (for a namespace: its parent namespace), or null.</summary>
        public static INamespace GetNamespace(this IModelPart part)
        {
            return part.Parent?.GetNearest<INamespace>();
        }

        /// <summary>Whether the part is still in a project (a deleted part is not).</summary>
        public static bool IsValid(this IModelPart part)
        {
            return part.GetNearest<IProject>() != null;
        }

        public static bool IsRoot(this INamespace @namespace)
        {
            return @namespace.Parent is IProject;
        }

        /// <summary>The names from below the root namespace down to the namespace, joined by dots; the root's is its own name, no namespace's is empty.</summary>
        public static string ToFullName(this INamespace @namespace, IProjectContext projectContext)
        {
            if (@namespace == null)
            {
                return string.Empty;
            }

            if (@namespace.IsRoot())
            {
                return @namespace.Name;
            }

            var names = @namespace.ToHierarchy().OfType<INamespace>().Where(n => !n.IsRoot()).Select(n => n.Name);
            return string.Join(".", names);
        }

        public static string ToPartName(this INamespace @namespace, IProjectContext projectContext)
        {
            return @namespace.ToPartName(NameFlags.None, projectContext);
        }

        /// <summary>The full name; with <see cref="NameFlags.Name"/> and <see cref="NameFlags.CanonicalName"/> the name followed by the full name.</summary>
        public static string ToPartName(this INamespace @namespace, NameFlags flags, IProjectContext projectContext)
        {
            string fullName = @namespace.ToFullName(projectContext);
            if (flags.HasFlag(NameFlags.Name) && flags.HasFlag(NameFlags.CanonicalName) && fullName != @namespace.Name)
            {
                return $"{@namespace.Name} ({fullName})";
            }

            return flags == NameFlags.Name ? @namespace.Name : fullName;
        }
    }
}
