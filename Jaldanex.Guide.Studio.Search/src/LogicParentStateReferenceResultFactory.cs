using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Defines a reference result factory that identifies that a <see cref="Logic"/> is the parent of another property
    /// </summary>
    [Export(typeof(IReferenceSearchResultFactory))]
    internal class LogicParentStateReferenceResultFactory
        : AbstractParentStateReferenceResultFactory<Logic> 
    {
    }
}
