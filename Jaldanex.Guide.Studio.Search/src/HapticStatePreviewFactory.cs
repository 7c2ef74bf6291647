/*
 * Registers through MEF, as a search preview factory, the Haptic-tagged state preview factory; the
 * generic base holds all preview logic, and this class only fixes the tag type.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Controller;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
  /// <summary>
  ///   The <see cref="Haptic"/> specific implementation of <see cref="AbstractStatePreviewFactory{TTag}" />.
  /// </summary>
  [Export( typeof( ISearchPreviewFactory ) )]
  internal class HapticStatePreviewFactory : AbstractStatePreviewFactory<Haptic>
  {
    /// <summary>
    /// MEF supplies both services when it composes the export, and they are passed unchanged to the
    /// base.
    /// </summary>
    [ImportingConstructor]
    public HapticStatePreviewFactory( IEditorFactoryService editorFactoryService, IModelPathController controller ) : base( editorFactoryService, controller ) {}
  }
}
