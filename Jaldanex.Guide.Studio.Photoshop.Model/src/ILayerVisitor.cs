namespace Jaldanex.Guide.Studio.Photoshop
{
    public interface ILayerVisitor
    {
        /// <summary>
        /// Visits a group layer instance.
        /// </summary>
        /// <param name="layer">The layer to visit.</param>
        void Visit(GroupLayer layer);

        /// <summary>
        /// Visits a image layer instance.
        /// </summary>
        /// <param name="layer">The layer to visit.</param>
        void Visit(ImageLayer layer);

        /// <summary>
        /// Visits a text layer instance.
        /// </summary>
        /// <param name="layer">The layer to visit.</param>
        void Visit(TextLayer layer);
    }

    public interface ILayerVisitor<out TResult>
    {
        /// <summary>
        /// Visits a group layer instance.
        /// </summary>
        /// <param name="layer">The layer to visit.</param>
        TResult Visit(GroupLayer layer);

        /// <summary>
        /// Visits a image layer instance.
        /// </summary>
        /// <param name="layer">The layer to visit.</param>
        TResult Visit(ImageLayer layer);

        /// <summary>
        /// Visits a text layer instance.
        /// </summary>
        /// <param name="layer">The layer to visit.</param>
        TResult Visit(TextLayer layer);
    }
}
