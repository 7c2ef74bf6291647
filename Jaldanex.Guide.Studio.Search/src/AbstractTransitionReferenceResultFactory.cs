/*
 * Describes search hits on reference parts whose referencing side is a transition of tag type
 * TTag. The referenced side is either a target state of the same tag or an event. CanHandleResult
 * accepts a hit only when that transition can be found, so the other getters use the transition
 * without null checks. Virtual references are never produced.
 */
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.UI.Search;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
  internal abstract class AbstractTransitionReferenceResultFactory<TTag> : ReferenceSearchResultFactoryBase where TTag : IStateTag, new()
  {
    public override IEnumerable<IModelPart> GetVirtualReferences(IProjectContext projectContext, IModelPart modelPart)
    {
      return Enumerable.Empty<IModelPart>();
    }

    public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
    {
      // The transition lookup is what leaves references that do not come from a TTag transition to
      // other factories. GetReferenceName and GetResultType rely on this having returned true.
      return modelPart is ReferencePart && GetReferencingTransition(modelPart) != null;
    }

    public override IModelPart GetReferencingPart(IProjectContext projectContext, IModelPart modelPart)
    {
      return GetReferencingTransition(modelPart);
    }

    public override string GetReferenceName(IProjectContext projectContext, IModelPart modelPart)
    {
      var transition = GetReferencingTransition(modelPart);
      return transition.GetTransitionName(projectContext);
    }

    public override string GetResultType(IProjectContext projectContext, IModelPart modelPart)
    {
      var transition = GetReferencingTransition(modelPart);
      return transition.ResolveType(projectContext).DefaultName;
    }

    public override string GetReferenceType(IProjectContext projectContext, IModelPart modelPart)
    {
      // The target state is tried before the event, so a part that resolves as both gets the state
      // wording.
      var targetState = GetReferencedTargetState(modelPart);
      if (targetState != null)
      {
        return string.Format(
          Resources.SearchResult_Transition_ReferenceType_State,
          targetState.ToPartName(projectContext));
      }

      var eventTransition = GetReferencedEvent(modelPart);
      if (eventTransition != null)
      {
        var transitionBase = GetReferencingTransition(modelPart);
        // An event reference from an internal transition gets its own wording; every other
        // transition kind shares the general event text.
        if (transitionBase is IInternalTransition)
        {
          return Resources.SearchResult_Transition_ReferenceType_EventInternalTransition;
        }

        return Resources.SearchResult_Transition_ReferenceType_EventTransition;
      }

      // Neither a state nor an event resolved, so no reference type is shown.
      return string.Empty;
    }

    private ITransitionBase GetReferencingTransition(IModelPart modelPart)
    {
      return SearchUtils.GetReferencingPart<ITransitionBase<TTag>>(modelPart);
    }

    private IStateBase<TTag> GetReferencedTargetState(IModelPart modelPart)
    {
      return SearchUtils.GetReferencedPart<IStateBase<TTag>>(modelPart);
    }

    private IEvent GetReferencedEvent(IModelPart modelPart)
    {
      return SearchUtils.GetReferencedPart<IEvent>(modelPart);
    }
  }
}
