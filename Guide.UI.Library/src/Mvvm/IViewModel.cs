/*
 * Base view model: raises property-change notifications and holds a settable link to a parent view
 * model.
 */
using System.ComponentModel;

namespace Jaldanex.Guide.Ui.Mvvm
{
    public interface IViewModel : INotifyPropertyChanged
    {
        IViewModel Parent { get; set; }
    }
}
