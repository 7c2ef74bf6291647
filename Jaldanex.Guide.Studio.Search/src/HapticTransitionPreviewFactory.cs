/*
 * Registers through MEF, as a search preview factory, the Haptic-tagged transition preview
 * factory; all preview building lives in the generic base.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Controller;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
  /// <summary>
  ///   The <see cref="Haptic"/> specific implementation of
  ///   <see cref="AbstractTransitionPreviewFactory{TTag}" />.
  /// </summary>
  [Export( typeof( ISearchPreviewFactory ) )]
  internal class HapticTransitionPreviewFactory : AbstractTransitionPreviewFactory<Haptic>
  {
    /// <summary>
    /// MEF injects both services while composing the export, and the constructor hands them
    /// straight to the base.
    /// </summary>
    [ImportingConstructor]
    public HapticTransitionPreviewFactory( IEditorFactoryService editorFactoryService, IModelPathController controller ) : base(
      editorFactoryService, controller ) {}
  }
}
