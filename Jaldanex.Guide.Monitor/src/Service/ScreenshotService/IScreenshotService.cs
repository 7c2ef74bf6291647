using System.Threading.Tasks;

namespace Jaldanex.Guide.Monitor.Service.ScreenshotService
{
    public interface IScreenshotService
    {
        /// <summary>
        /// This is obtaining a screenshot from the UI of a particular scene.
        /// </summary>
        Task<IScreenshot> GetScreenshotAsync(uint sceneId);
    }
}
