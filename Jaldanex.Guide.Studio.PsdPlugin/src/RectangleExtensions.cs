namespace Jaldanex.Guide.Studio.PsdPlugin
{
    using System.Drawing;
    using System.Windows;
    
    /// <summary>
    /// A number of methods to facilitate refactoring between framework classes without changing any dependency.
    /// </summary>
    public static class RectangleExtensions
    {
        public static Int32Rect ToInt32Rect(this Rectangle rect)
        {
            return new Int32Rect(rect.X, rect.Y, rect.Width, rect.Height);
        }
    }
}
