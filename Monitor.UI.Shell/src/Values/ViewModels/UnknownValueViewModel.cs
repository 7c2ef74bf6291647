using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Ui.Values.ViewModels
{
    /// <summary>
    /// View model for unknown values, like datapool variables or expression results.
    /// </summary>
    internal sealed class UnknownValueViewModel : ValueViewModel<int, ModelUnknownValue>
    {
    }
}
