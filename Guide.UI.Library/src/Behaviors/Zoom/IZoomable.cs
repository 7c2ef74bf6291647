namespace Jaldanex.Guide.Ui.Behaviors.Zoom
{
    /// <summary>
    /// Something that can be zoomed between a minimum and a maximum level; 1 is 100 %.
    /// </summary>
    public interface IZoomable
    {
        double ZoomLevel { get; set; }

        double MinZoomLevel { get; }

        double MaxZoomLevel { get; }

        /// <summary>
        /// The amount one zoom-in or zoom-out command changes the level by.
        /// </summary>
        double ZoomStepSize { get; }
    }
}
