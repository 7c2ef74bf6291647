/*
 * Describes one display: its device bounds, working area, whether it is primary, and its device
 * name.
 */
using System.Windows;

namespace Jaldanex.Guide.Ui.Tools
{
    public interface IScreen
    {
        Rect DeviceBounds { get; }

        Rect WorkingArea { get; }

        bool IsPrimary { get; }

        string DeviceName { get; }
    }
}
