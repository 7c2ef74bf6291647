/*
 * Holds what a search preview of a view shows: a thumbnail, a breadcrumb path, a header text and
 * the element. The constructor requests the thumbnail for the given widget from the cache. Dispose
 * hands that thumbnail back and disposes the breadcrumb, so every instance must be disposed to
 * balance its request. The constructor does not set Element and HeaderText, so the creator must
 * assign them.
 */
using System;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Target.Integration.Rendering;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// ViewModel which contains all information for displaying a preview of a view.
    /// </summary>
    internal class ViewPreviewViewModel : ViewModel, ISearchPreviewViewModel, IDisposable
    {
        /// <summary>
        /// Kept so that Dispose returns the thumbnail to the same cache it came from.
        /// </summary>
        private readonly IThumbnailCache _thumbnailCache;

        /// <inheritdoc cref="ISearchPreviewViewModel"/>
        public IProjectContext ProjectContext { get; private set; }

        /// <summary>
        /// Element, for which the preview is displayed.
        /// </summary>
        public object Element { get; set; }

        /// <summary>
        /// The thumbnail of the element.
        /// </summary>
        public Thumbnail Thumbnail { get; private set; }

        /// <summary>
        /// The bread crumb path of the element.
        /// </summary>
        public ModelPathViewModel BreadCrumb { get; set; }

        /// <summary>
        /// The header text of the search result.
        /// </summary>
        public string HeaderText { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="projectContext"></param>
        /// <param name="thumbnailCache"></param>
        /// <param name="previewWidget"></param>
        /// <param name="breadcrumb"></param>
        public ViewPreviewViewModel(IProjectContext projectContext, IThumbnailCache thumbnailCache, IWidget previewWidget, ModelPathViewModel breadcrumb)
        {
            _thumbnailCache = thumbnailCache;
            ProjectContext = projectContext;
            // The thumbnail is requested when the object is built, not when it is first shown, and
            // ReleaseThumbnail in Dispose is its only counterpart.
            Thumbnail = _thumbnailCache.RequestThumbnail(previewWidget, projectContext);
            BreadCrumb = breadcrumb;
        }
        
        /// <inheritdoc cref="IDisposable.Dispose" />
        public void Dispose()
        {
            // The null checks let Dispose run when no thumbnail was obtained or when the
            // breadcrumb was cleared through its public setter.
            if (Thumbnail != null)
            {
                _thumbnailCache.ReleaseThumbnail(Thumbnail);
            }
            if (BreadCrumb != null)
            {
                BreadCrumb.Dispose();
            }
        }
    }
}
