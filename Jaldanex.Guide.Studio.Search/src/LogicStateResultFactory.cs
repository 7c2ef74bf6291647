using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Represents a LogicStateResultFactory.
    /// </summary>
    /// <seealso cref="AbstractStateResultFactory&lt;Logic&gt;" />
    [Export(typeof(ISearchResultFactory))]
    internal class LogicStateResultFactory
        : AbstractStateResultFactory<Logic> 
    {
    }
}
