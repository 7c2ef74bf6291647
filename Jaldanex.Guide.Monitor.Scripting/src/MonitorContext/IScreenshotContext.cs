using System.Threading.Tasks;

namespace Jaldanex.Guide.Monitor.Scripting.MonitorContext
{
    /// <summary>
    /// Interface that contains the methods that involve capturing screenshots of the current guivisualization.
    /// </summary>
    public interface IScreenshotContext
    {
        /// <summary>
        /// Creates and saves a screenshot of the current state of the SVL designer.
        /// </summary>
        /// <remarks>
        /// A filename is automatically created from the scene Id and the file path that is provided with the <paramref name="imagePath"/> parameter.
        /// If a custom file name is desired, the file path <see cref="string"/> will have to be created in the user script manually.
        /// </remarks>
        /// <param name="sceneId">id of the scene which will be captured</param>
        /// <param name="imagePath">path to where the picture should be saved.</param>
        Task CaptureScreenshot(uint sceneId, string imagePath);
    }
}
