using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Represents a LogicTransitionReferenceResultFactory.
    /// </summary>
    /// <seealso cref="AbstractTransitionReferenceResultFactory&lt;Logic&gt;" />
    [Export(typeof(IReferenceSearchResultFactory))]
    internal class LogicTransitionReferenceResultFactory
        : AbstractTransitionReferenceResultFactory<Logic> 
    {
    }
}
