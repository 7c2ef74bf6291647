/*
 * Turns a state's membership in a compound parent into a search reference, so that the parent
 * state is listed as referencing its child. GetVirtualReferences builds these parent-to-child
 * reference parts. The other members receive such a part and read both ends back through the two
 * private helpers, typed to TTag so that only states of the same tag kind match. The name and type
 * getters dereference the parent without a null check, so they rely on being given a part that
 * CanHandleResult accepted.
 */
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Model;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Model.TypeSystem.Data;
using Jaldanex.Guide.Studio.UI.Search;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
  /// <summary>
  ///   Base class for parent <see cref="IStateBase" /> search result reference factories. The parent of a <see cref="IStateBase" />.
  /// </summary>
  /// <typeparam name="TTag">
  ///   Type of the <see cref="ITag" />. Needed to ensure correct child <see cref="IStateBase{TTag}" /> of a
  ///   <see cref="ICompoundState{TTag}" />.
  /// </typeparam>
  public abstract class AbstractParentStateReferenceResultFactory<TTag> : ReferenceSearchResultFactoryBase
    where TTag : IStateTag, new()
  {
    /// <summary>
    ///   Gets a virutal <see cref="IModelPart" /> representing a parent reference of a <see cref="IStateBase{TTag}"/>.
    /// </summary>
    public override IEnumerable<IModelPart> GetVirtualReferences( IProjectContext projectContext, IModelPart modelPart )
    {

      // A part that is not a TTag state, or whose parent is missing or is not a compound state of
      // the same tag, yields an empty sequence.
      var state = modelPart as IStateBase<TTag>;
      var parent = state?.Parent as ICompoundState<TTag>;

      if ( parent == null )
        yield break;

      // Each state yields exactly one virtual reference. The parent is passed first, matching
      // GetParentState, which reads the referencing side, and GetChildState, which reads the
      // referenced side.
      yield return SearchUtils.CreateReferencePart( parent, state );
    }

    /// <summary>
    ///   Implementation of <see cref="ISearchResultFactory.CanHandleResult" />.
    /// </summary>
    public override bool CanHandleResult( IProjectContext projectContext, IModelPart modelPart )
    {
      var parent = GetParentState( modelPart );
      var state = GetChildState( modelPart );

      // Both ends must resolve with the TTag type, so a factory for one tag ignores references
      // between states of another tag.
      return parent != null && state != null;
    }

    /// <summary>
    ///   Implementation of <see cref="IReferenceSearchResultFactory.GetReferencingPart" />.
    /// </summary>
    public override IModelPart GetReferencingPart( IProjectContext projectContext, IModelPart modelPart )
    {
      return GetParentState( modelPart );
    }

    /// <summary>
    ///   <see cref="IReferenceSearchResultFactory.GetReferenceName" />
    /// </summary>
    public override string GetReferenceName( IProjectContext projectContext, IModelPart modelPart )
    {
      var state = GetParentState( modelPart );

      return state.Name;
    }

    /// <summary>
    ///   <see cref="ISearchResultFactory.GetResultType" />
    /// </summary>
    public override string GetResultType( IProjectContext projectContext, IModelPart modelPart )
    {
      var state = GetParentState( modelPart );
      var type = state.ResolveType( projectContext );

      // Falls back to an empty string when the parent's type cannot be resolved in the given
      // project context.
      return type != null ? type.DefaultName : string.Empty;
    }

    /// <summary>
    ///   Implementation of <see cref="ISearchResultFactory.GetReferenceType" />.
    /// </summary>
    public override string GetReferenceType( IProjectContext projectContext, IModelPart modelPart )
    {
      var state = GetChildState( modelPart );
      var stateName = GetStateName( projectContext, state );

      // The child's label fills the placeholder of the parent-state resource format; for example,
      // a child named Idle inserts Idle.
      return string.Format( Resources.SearchResult_State_ReferenceType_ParentState, stateName );
    }

    private string GetStateName( IProjectContext projectContext, IStateBase<TTag> state )
    {
      // Named states use their own name. Unnamed ones fall back to their resolved type's default
      // name, and to an empty string when the type cannot be resolved.
      var namedElement = state as INamedModelElement;

      if ( namedElement != null )
        return namedElement.Name;

      var resolvedType = state.ResolveType( projectContext );

      return resolvedType == null ? string.Empty : resolvedType.DefaultName;
    }

    private ICompoundState GetParentState( IModelPart modelPart )
    {
      // Reads the referencing end of the part as a compound state of the same tag; a null result
      // makes CanHandleResult reject the part.
      return SearchUtils.GetReferencingPart<ICompoundState<TTag>>( modelPart );
    }

    private IStateBase<TTag> GetChildState( IModelPart modelPart )
    {
      return SearchUtils.GetReferencedPart<IStateBase<TTag>>( modelPart );
    }
  }
}
