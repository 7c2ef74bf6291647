// Stand-in for the Studio editor (host program, not in this repository): state machines of one kind
// (logic or haptic), and the project's state machines.
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;

namespace Jaldanex.Guide.Studio.Model.Elements.StateMachine
{
    public interface IStateMachine<TTag> : IStateMachine, IStateBase<TTag> where TTag : IStateTag
    {
    }

    public static class ProjectStateMachines
    {
        public static IEnumerable<IStateMachine> GetAllStateMachines(this IProject project)
        {
            return project.Collect<IStateMachine>();
        }
    }
}
