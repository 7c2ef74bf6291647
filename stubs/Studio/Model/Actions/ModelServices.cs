// Stand-in for the Studio editor (host program, not in this repository): the services that change the
// model in a write session: delete elements, create and move into namespaces, create events and change
// their parameters and group. Names stay unique among the parts of one kind in a namespace.
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Actions
{
    public interface IModelElementService
    {
        void DeleteElements(IWriteSession session, IProjectContext projectContext, params IModelElement[] elements);

        void DeleteElements(IWriteSession session, IProjectContext projectContext, IEnumerable<IModelElement> elements);
    }

    public interface INamespaceService
    {
        INamespace CreateNamespace(IWriteSession session, IProjectContext projectContext, INamespace parent, string name);

        /// <summary>Whether the part (a namespace, event or datapool item) may move into the namespace.</summary>
        bool CanMoveToNamespace(IModelPart part, INamespace target);

        /// <summary>Moves the part; returns true when it got another name because the target held one of that name.</summary>
        bool MoveToNamespace(IWriteSession session, IProjectContext projectContext, IModelPart part, INamespace target);
    }

    public interface IEventService
    {
        IEvent CreateEvent(IWriteSession session, IProjectContext projectContext, INamespace @namespace, string name);

        IEventParameter AddParameter(IWriteSession session, IEvent @event, IType type);

        void RemoveParameter(IWriteSession session, IEvent @event, IEventParameter parameter);

        void SetEventGroup(IWriteSession session, IEvent @event, IEventGroup eventGroup);
    }

    public static class ModelNames
    {
        /// <summary>The name, or the name with the first number that makes it differ from the others.</summary>
        public static string MakeUnique(string name, IEnumerable<string> others)
        {
            var taken = new HashSet<string>(others);
            string unique = name;
            for (int i = 1; taken.Contains(unique); i++)
            {
                unique = name + i;
            }

            return unique;
        }

        /// <summary>The names of the parts of the same kind in the namespace.</summary>
        public static IEnumerable<string> NamesOfKind(INamespace @namespace, IModelPart part)
        {
            IEnumerable<INamedModelElement> parts = part is INamespace ? @namespace.Namespaces
                : part is IEvent ? @namespace.Events.Items
                : part is IStateMachine ? @namespace.StateMachines
                : part is IWidgetTemplate ? @namespace.Templates
                : (IEnumerable<INamedModelElement>)@namespace.DpItems.Items;
            return parts.Where(p => !ReferenceEquals(p, part)).Select(p => p.Name);
        }
    }

    [Export(typeof(IModelElementService))]
    public class ModelElementService : IModelElementService
    {
        public void DeleteElements(IWriteSession session, IProjectContext projectContext, params IModelElement[] elements)
        {
            DeleteElements(session, projectContext, (IEnumerable<IModelElement>)elements);
        }

        public void DeleteElements(IWriteSession session, IProjectContext projectContext, IEnumerable<IModelElement> elements)
        {
            foreach (var element in elements.Where(e => !(e is ModelElement)).ToList())
            {
                Widget.AnimationModel.Remove(session, element);
            }

            foreach (var element in elements.OfType<ModelElement>().ToList())
            {
                if (element.Parent is ModelElement parent && !(element is INamespace ns && ns.IsRoot()))
                {
                    parent.Remove(element);
                    session.SaveHierarchy(parent);
                }
            }
        }
    }

    [Export(typeof(INamespaceService))]
    public class NamespaceService : INamespaceService
    {
        public INamespace CreateNamespace(IWriteSession session, IProjectContext projectContext, INamespace parent, string name)
        {
            var @namespace = new Namespace(new ObjectId(), ModelNames.MakeUnique(name ?? "Namespace", parent.Namespaces.Select(n => n.Name)));
            ((Namespace)parent).AddPart(@namespace);
            session.SaveHierarchy(parent);
            return @namespace;
        }

        public bool CanMoveToNamespace(IModelPart part, INamespace target)
        {
            if (target == null || !(part is ModelElement) || Equals(part.GetNamespace(), target))
            {
                return false;
            }

            // A namespace may not move into itself or below itself, and the root stays.
            return !(part is INamespace @namespace) || (!@namespace.IsRoot() && !target.ToHierarchy().Contains(@namespace));
        }

        public bool MoveToNamespace(IWriteSession session, IProjectContext projectContext, IModelPart part, INamespace target)
        {
            var element = (ModelElement)part;
            var source = (ModelElement)element.Parent;
            string name = ModelNames.MakeUnique(element.Name, ModelNames.NamesOfKind(target, part));
            source.Detach(element);
            bool renamed = name != element.Name;
            element.Name = name;
            ((Namespace)target).AddPart(part);
            session.SaveHierarchy(source);
            session.SaveHierarchy(target);
            return renamed;
        }
    }

    [Export(typeof(IEventService))]
    public class EventService : IEventService
    {
        public IEvent CreateEvent(IWriteSession session, IProjectContext projectContext, INamespace @namespace, string name)
        {
            var @event = new Event(new ObjectId(), ModelNames.MakeUnique(name ?? "Event", @namespace.Events.Items.Select(e => e.Name)));
            ((Namespace)@namespace).AddPart(@event);
            session.SaveHierarchy(@namespace);
            return @event;
        }

        public IEventParameter AddParameter(IWriteSession session, IEvent @event, IType type)
        {
            string name = ModelNames.MakeUnique("parameter", @event.Parameters.Select(p => p.Name));
            var parameter = ((Event)@event).AddParameter(new EventParameter(new ObjectId(), name, type));
            session.SaveHierarchy(@event);
            return parameter;
        }

        public void RemoveParameter(IWriteSession session, IEvent @event, IEventParameter parameter)
        {
            ((Event)@event).Remove((ModelElement)parameter);
            session.SaveHierarchy(@event);
        }

        public void SetEventGroup(IWriteSession session, IEvent @event, IEventGroup eventGroup)
        {
            @event.EventGroup = eventGroup;
            session.Save(@event);
        }
    }
}
