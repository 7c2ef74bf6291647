// Stand-in for the Studio editor (host program, not in this repository): events with their parameters,
// and the event groups an event belongs to.
using System.Collections.Generic;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements.Event
{
    public interface IEvent : INamedElement
    {
        IList<IEventParameter> Parameters { get; }

        IEventGroup EventGroup { get; set; }
    }

    public interface IEventParameter : INamedElement
    {
        IType Type { get; }
    }

    public interface IEventGroup : INamedElement
    {
    }

    public class Event : ModelElement, IEvent
    {
        public const string TYPE = "event";

        private readonly ModelList<IEventParameter> _parameters;
        private IEventGroup _eventGroup;

        public Event(ObjectId id, string name) : base(id, name, TYPE)
        {
            _parameters = CreateList<IEventParameter>();
        }

        public IList<IEventParameter> Parameters => _parameters;

        public IEventGroup EventGroup
        {
            get => _eventGroup;
            set
            {
                _eventGroup = value;
                OnPropertyChanged(nameof(EventGroup));
            }
        }

        public IEventParameter AddParameter(IEventParameter parameter)
        {
            return Add(_parameters, parameter);
        }
    }

    public class EventParameter : ModelElement, IEventParameter
    {
        public EventParameter(ObjectId id, string name, IType type) : base(id, name, type?.Name)
        {
            Type = type;
        }

        public IType Type { get; }
    }

    public class EventGroup : ModelElement, IEventGroup
    {
        public EventGroup(ObjectId id, string name) : base(id, name, "eventgroup")
        {
        }
    }
}
