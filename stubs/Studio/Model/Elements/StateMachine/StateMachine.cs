// Stand-in for the Studio editor (host program, not in this repository): state machines, their states and
// transitions. In the stand-in a state machine is a compound state held by a namespace; its states and
// transitions are model elements in typed lists.
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.ObjectDatabase;

namespace Jaldanex.Guide.Studio.Model.Elements.StateMachine
{
    using Specialized;

    /// <summary>An element that holds states.</summary>
    public interface IStateBase : INamedModelElement
    {
        IList<IState> States { get; }
    }

    public interface IState : INamedModelElement
    {
    }

    public interface IInitialState : IState
    {
        ITransitionBase Transition { get; }
    }

    public interface IFinalState : IState
    {
    }

    public interface IDeepHistoryState : IState
    {
        ITransitionBase Transition { get; }
    }

    public interface IShallowHistoryState : IState
    {
        ITransitionBase Transition { get; }
    }

    public interface ICompoundState : IState, IStateBase
    {
        IInitialState InitialState { get; }
        IFinalState FinalState { get; }
        IDeepHistoryState DeepHistoryState { get; }
        IShallowHistoryState ShallowHistoryState { get; }
        IList<IInternalTransition> InternalTransitions { get; }
        IList<ITransition> Transitions { get; }
    }

    public interface IDialogState : IState
    {
        IModelElement Dialog { get; }
        IList<IInternalTransition> InternalTransitions { get; }
        IList<ITransition> Transitions { get; }
    }

    public interface IChoiceState : IState
    {
        IList<IChoiceTransition> ChoiceTransitions { get; }
        IDefaultTransition ElseTransition { get; }
    }

    public interface IStateMachine : ICompoundState
    {
    }

    public interface IDynamicStateMachine : IStateMachine
    {
    }

    public interface ITransitionBase : IModelElement
    {
        IEvent Event { get; }

        /// <summary>The script that decides whether the transition fires, or null.</summary>
        Script.IScriptFunction Condition { get; }

        /// <summary>The script run when the transition fires, or null.</summary>
        Script.IScriptFunction Action { get; }
    }

    public interface ITransition : ITransitionBase
    {
        IState Target { get; }
    }

    public interface IInternalTransition : ITransitionBase
    {
    }

    public interface IChoiceTransition : ITransitionBase
    {
    }

    public interface IDefaultTransition : ITransitionBase
    {
    }

    public class StateMachine : ModelElement, IStateMachine, ICompoundState<Logic>
    {
        public StateMachine(ObjectId id, string name, string typeName) : base(id, name, typeName)
        {
            States = CreateList<IState>();
            InternalTransitions = CreateList<IInternalTransition>();
            Transitions = CreateList<ITransition>();
        }

        public IList<IState> States { get; }
        public IInitialState InitialState => null;
        public IFinalState FinalState => null;
        public IDeepHistoryState DeepHistoryState => null;
        public IShallowHistoryState ShallowHistoryState => null;
        public IList<IInternalTransition> InternalTransitions { get; }
        public IList<ITransition> Transitions { get; }
    }

    public class DynamicStateMachine : StateMachine, IDynamicStateMachine
    {
        public DynamicStateMachine(ObjectId id, string name, string typeName) : base(id, name, typeName)
        {
        }
    }

    public class ChoiceState : ModelElement, IChoiceState
    {
        private IDefaultTransition _elseTransition;

        public ChoiceState(ObjectId id, string name) : base(id, name, "choice_state")
        {
            ChoiceTransitions = CreateList<IChoiceTransition>();
        }

        public IList<IChoiceTransition> ChoiceTransitions { get; }

        public IDefaultTransition ElseTransition
        {
            get => _elseTransition;
            set
            {
                _elseTransition = value;
                OnPropertyChanged(nameof(ElseTransition));
            }
        }
    }

    public class Transition<TTag> : ModelElement, IChoiceTransition<TTag>, IDefaultTransition<TTag> where TTag : IStateTag
    {
        public Transition(ObjectId id, string typeName) : base(id, null, typeName)
        {
        }

        public IEvent Event { get; set; }

        public Script.IScriptFunction Condition { get; set; }

        public Script.IScriptFunction Action { get; set; }
    }

    public static class StateOperations
    {
        public static IEnumerable<IState> GetStates(IStateBase stateBase)
        {
            return stateBase.States.ToList();
        }
    }

    public static class TransitionExtensions
    {
        public static IEvent GetEvent(this ITransitionBase transition)
        {
            return transition.Event;
        }

        /// <summary>"event" for a transition with an event; a choice state's transitions are numbered, its else transition is "else".</summary>
        public static string GetTransitionName(this ITransitionBase transition, IProjectContext projectContext)
        {
            if (transition.Parent is IChoiceState choiceState)
            {
                if (ReferenceEquals(choiceState.ElseTransition, transition))
                {
                    return "else";
                }

                return "[" + (choiceState.ChoiceTransitions.IndexOf(transition as IChoiceTransition) + 1) + "]";
            }

            return transition.GetEvent()?.Name ?? string.Empty;
        }
    }
}

namespace Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized
{
    /// <summary>Tells the kind of a state machine (e.g. logic or haptic).</summary>
    public interface IStateTag
    {
    }

    public interface IStateBase<TTag> : IStateBase where TTag : IStateTag
    {
    }

    public interface ICompoundState<TTag> : ICompoundState, IStateBase<TTag> where TTag : IStateTag
    {
    }

    public interface ITransitionBase<TTag> : ITransitionBase where TTag : IStateTag
    {
    }

    public interface IChoiceTransition<TTag> : IChoiceTransition, ITransitionBase<TTag> where TTag : IStateTag
    {
    }

    public interface IDefaultTransition<TTag> : IDefaultTransition, ITransitionBase<TTag> where TTag : IStateTag
    {
    }

    /// <summary>The tag of logic state machines.</summary>
    public class Logic : IStateTag
    {
    }

    /// <summary>The tag of haptic state machines.</summary>
    public class Haptic : IStateTag
    {
    }
}
