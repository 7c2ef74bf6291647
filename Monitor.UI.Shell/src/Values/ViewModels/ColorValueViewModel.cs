using System.Windows.Media;
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Ui.Values.ViewModels
{
    /// <summary>
    /// View model for color values, like datapool variables or expression results.
    /// </summary>
    internal sealed class ColorValueViewModel : ValueViewModel<Color, ModelColor>
    {
    }
}
