// Stand-in for the Studio editor (host program, not in this repository): menu items of the Studio's UI
// library: an item showing a named element (following its renames), and the sorting of types into menu
// groups (a null entry stands for a separator).
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.TypeSystem;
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

    public static class MenuCategorizer
    {
        /// <summary>The types by name, a separator (null) between types of a different first word ("Gtf" + ...).</summary>
        public static IEnumerable<T> Categorize<T>(IEnumerable<T> types) where T : class, IType
        {
            string lastCategory = null;
            foreach (T type in types.OrderBy(t => t.Name))
            {
                string category = new string(type.Name.TakeWhile(c => !char.IsUpper(c) || c == type.Name[0]).ToArray());
                if (lastCategory != null && category != lastCategory)
                {
                    yield return null;
                }

                lastCategory = category;
                yield return type;
            }
        }
    }
}
