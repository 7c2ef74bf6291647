using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
  /// <summary>
  ///   The <see cref="Haptic"/> specific implementation of the <see cref="AbstractStateResultFactory{TTag}"/>.
  /// </summary>
  [Export( typeof( ISearchResultFactory ) )]
  internal class HapticStateResultFactory : AbstractStateResultFactory<Haptic> {}
}
