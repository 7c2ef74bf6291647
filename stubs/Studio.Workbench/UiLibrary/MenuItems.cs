// Stand-in for the Studio editor (host program, not in this repository): menu items of the Studio's UI
// library: a menu item showing a named element, following its renames.
using System.ComponentModel;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.UiLibrary
{
    public class NamedElementMenuItemViewModel : MenuItemViewModel
    {
        private readonly INamedModelElement _element;

        public NamedElementMenuItemViewModel(INamedModelElement element)
        {
            _element = element;
            Header = element.Name;
            CommandParameter = element;
            element.PropertyChanged += OnElementChanged;
        }

        private void OnElementChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(INamedModelElement.Name))
            {
                Header = _element.Name;
            }
        }

        protected override void Dispose(bool disposing)
        {
            _element.PropertyChanged -= OnElementChanged;
            base.Dispose(disposing);
        }
    }
}
