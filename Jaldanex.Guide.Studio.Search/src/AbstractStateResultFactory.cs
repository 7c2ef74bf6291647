/*
 * Base for search result factories over the states of one kind of state machine, chosen by the tag
 * type. A part is accepted only if it is both a state of that tag and a named element. Accepted
 * parts go under the States category and take their Name as result name, with null becoming an
 * empty string.
 */
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Puts the named states (and state machines) of one kind of state machine into the States category.
    /// </summary>
    public abstract class AbstractStateResultFactory<TTag> : SearchResultFactoryBase where TTag : IStateTag
    {
        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            return modelPart is IStateBase<TTag> && modelPart is INamedModelElement;
        }

        public override SearchCategory GetResultCategory(IProjectContext projectContext, IModelPart modelPart)
        {
            return DefaultSearchCategories.States;
        }

        public override string GetResultName(IProjectContext projectContext, IModelPart modelPart)
        {
            return ((INamedModelElement)modelPart).Name ?? string.Empty;
        }
    }
}
