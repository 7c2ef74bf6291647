/*
 * Read-only holder of an imported document's width, height and the root layer that visitors start
 * from.
 */
namespace Jaldanex.Guide.Studio.Photoshop
{
    public class PsdDocument
    {
        public ILayer Root { get; }

        public int Width { get; }

        public int Height { get; }

        public PsdDocument(int width, int height, ILayer root)
        {
            Width = width;
            Height = height;
            Root = root;
        }
    }
}
