/*
 * Declares, with assembly-internal access, how search is driven: Init binds an overlay view model
 * to a project context, and both searches run as awaitable tasks from a search box. The overlay is
 * shown against an anchor and hidden again.
 */
namespace Jaldanex.Guide.Studio.Search.Controller
{
    using Studio.Search.ViewModels;
    using Studio.Model.Elements;
    using System.Threading.Tasks;

    interface ISearchController
    {
        void Init(SearchOverlayViewModel overlayViewModel, IProjectContext projectContext);
        Task SearchAsync(SearchBoxViewModel searchBoxViewModel, IProjectContext projectContext);
        Task ReferenceSearchAsync(SearchBoxViewModel searchBoxViewModel, IModelPart modelPart, IProjectContext projectContext);
        /// <summary>
        /// The overlay and anchor are typed as object, so no view type is fixed here.
        /// </summary>
        void ShowSearchOverlay(SearchBoxViewModel searchBoxViewModel, object overlay, object anchor);
        void HideSearchOverlay(SearchOverlayViewModel searchOverlayViewModel);
        ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart);
    }
}
