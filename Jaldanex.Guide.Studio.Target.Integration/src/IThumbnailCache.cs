using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Target.Integration.Rendering
{
    /// <summary>
    /// Keeps rendered thumbnails of scenes (views, templates, widgets) and renders them again when they change.
    /// </summary>
    public interface IThumbnailCache
    {
        /// <summary>
        /// Gets the thumbnail of the scene; its bitmap is filled once rendered. Each request is balanced by
        /// <see cref="ReleaseThumbnail"/>.
        /// </summary>
        Thumbnail RequestThumbnail(IWidget scene, IProjectContext projectContext);

        /// <summary>
        /// Tells that the thumbnail is no longer shown.
        /// </summary>
        void ReleaseThumbnail(Thumbnail thumbnail);
    }
}
