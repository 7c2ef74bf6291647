// Stand-in for the target engine (native renderer, not rebuilt here): renders a scene (a view or widget) into
// a bitmap. The stand-in draws nothing: it returns a blank bitmap of the scene's size ("width"/"height").
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Jaldanex.Guide.Studio.Exporter;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.TaskManager;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Target.Integration.Rendering
{
    /// <summary>A render queue of the renderer.</summary>
    public class Channel
    {
        public enum ChannelPriority
        {
            Low,
            Normal,
            High
        }

        public Channel(ChannelPriority priority, bool isExclusive)
        {
            Priority = priority;
            IsExclusive = isExclusive;
        }

        public ChannelPriority Priority { get; }

        public bool IsExclusive { get; }
    }

    public class TargetBitmap
    {
        private TargetBitmap(BitmapSource image, PixelFormat originalPixelFormat)
        {
            Image = image;
            OriginalPixelFormat = originalPixelFormat;
        }

        public BitmapSource Image { get; }

        /// <summary>The pixel format the target rendered in.</summary>
        public PixelFormat OriginalPixelFormat { get; }

        public static TargetBitmap FromWriteableBitmap(WriteableBitmap bitmap, PixelFormat originalPixelFormat)
        {
            if (bitmap.CanFreeze)
            {
                bitmap.Freeze();
            }

            return new TargetBitmap(bitmap, originalPixelFormat);
        }
    }

    public class RenderingResult
    {
        public RenderingResult(TargetBitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public TargetBitmap Bitmap { get; }
    }

    public interface ISceneRenderer : IModelExtension
    {
        Task<RenderingResult> Render(Channel channel, IWidget scene, IProjectContext projectContext);
    }

    public class SceneRenderer : AbstractModelExtension, ISceneRenderer
    {
        private const int DEFAULT_WIDTH = 800;
        private const int DEFAULT_HEIGHT = 480;

        public SceneRenderer(IRuntimeModel model, DependencyContainerHandle container, IDispatcher dispatcher,
            ITaskManager taskManager, IExporter exporter) : base(model)
        {
        }

        public Task<RenderingResult> Render(Channel channel, IWidget scene, IProjectContext projectContext)
        {
            var width = GetSize(scene, "width", DEFAULT_WIDTH);
            var height = GetSize(scene, "height", DEFAULT_HEIGHT);
            return Task.Run(() =>
            {
                var bitmap = new WriteableBitmap(width, height, 96, 96, PixelFormats.Pbgra32, null);
                return new RenderingResult(TargetBitmap.FromWriteableBitmap(bitmap, PixelFormats.Bgra32));
            });
        }

        private static int GetSize(IWidget scene, string name, int defaultSize)
        {
            return scene.GetPropertyValue(scene.FindPropertyByName(name)) is IntModelValue value && value.Value > 0
                ? value.Value
                : defaultSize;
        }
    }

    public static class SceneRendererExtensions
    {
        public static ISceneRenderer GetSceneRenderer(this IRuntimeModel model)
        {
            return model.GetExtension<ISceneRenderer>();
        }
    }
}
