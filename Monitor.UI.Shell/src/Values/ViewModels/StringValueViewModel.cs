using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Ui.Values.ViewModels
{
    /// <summary>
    /// View model for string values, like datapool variables or expression results.
    /// </summary>
    internal sealed class StringValueViewModel : ValueViewModel<string, ModelString>
    {
    }
}
