/*
 * Base view model with a change-notifying Parent link to another view model.
 */
namespace Jaldanex.Guide.Ui.Mvvm
{
    using Prism.Mvvm;

    public abstract class ViewModel : BindableBase, IViewModel
    {
        private IViewModel _parent;

        public virtual IViewModel Parent
        {
            get => _parent;
            set => SetProperty(ref _parent, value);
        }
    }
}
