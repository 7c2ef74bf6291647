// Stand-in for the Studio editor (host program, not in this repository): creating state machines in a
// namespace and turning a choice transition into the choice state's else transition.
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Actions.State
{
    public interface IStateService
    {
        IStateMachine CreateStateMachine(IWriteSession session, IProjectContext projectContext, INamespace @namespace, IType type);

        IDynamicStateMachine CreateDynamicStateMachine(IWriteSession session, IProjectContext projectContext, INamespace @namespace, IType type);

        IDefaultTransition<TTag> ConvertToElseTransition<TTag>(IWriteSession session, IProjectContext projectContext,
            IChoiceTransition<TTag> choiceTransition) where TTag : IStateTag, new();
    }

    [Export(typeof(IStateService))]
    public class StateService : IStateService
    {
        public IStateMachine CreateStateMachine(IWriteSession session, IProjectContext projectContext, INamespace @namespace, IType type)
        {
            return Add(session, @namespace, new StateMachine(new ObjectId(), UniqueName(@namespace, type), type.Name));
        }

        public IDynamicStateMachine CreateDynamicStateMachine(IWriteSession session, IProjectContext projectContext, INamespace @namespace, IType type)
        {
            return Add(session, @namespace, new DynamicStateMachine(new ObjectId(), UniqueName(@namespace, type), type.Name));
        }

        /// <summary>Takes the transition from the choice transitions and makes it the else transition, with its event and action.</summary>
        public IDefaultTransition<TTag> ConvertToElseTransition<TTag>(IWriteSession session, IProjectContext projectContext,
            IChoiceTransition<TTag> choiceTransition) where TTag : IStateTag, new()
        {
            var choiceState = (ChoiceState)choiceTransition.Parent;
            var elseTransition = new Transition<TTag>(new ObjectId(), "else_transition") { Event = choiceTransition.Event, Action = choiceTransition.Action };
            choiceState.Remove((ModelElement)choiceTransition);
            choiceState.Add(elseTransition);
            choiceState.ElseTransition = elseTransition;
            session.SaveHierarchy(choiceState);
            return elseTransition;
        }

        private static string UniqueName(INamespace @namespace, IType type)
        {
            return ModelNames.MakeUnique(type.Name, @namespace.StateMachines.Select(sm => sm.Name));
        }

        private static T Add<T>(IWriteSession session, INamespace @namespace, T stateMachine) where T : StateMachine
        {
            ((Namespace)@namespace).Add((ModelList<IStateMachine>)@namespace.StateMachines, (IStateMachine)stateMachine);
            session.SaveHierarchy(@namespace);
            return stateMachine;
        }
    }
}
