/*
 * Holds a document's width, height and root layer; the setters are private, so all three stay
 * fixed after construction.
 */
using System.Windows;

namespace Jaldanex.Guide.Studio.Photoshop.Model
{
    public class PsdDocument
    {
        public ILayer Root { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        public PsdDocument(int width, int height, ILayer root)
        {
            this.Width = width;
            this.Height = height;
            // The root is stored as given, with no check for null.
            this.Root = root;
        }
    }
}
