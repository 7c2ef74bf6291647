/*
 * Header for a model element whose display name is given once at construction and is never changed
 * afterwards. Filtering tests that fixed name. Highlighting stores the query in Query, whose
 * change notification lets a bound view mark the matching text.
 */
using Jaldanex.Guide.Ui.Misc;
using Jaldanex.Guide.Ui.Mvvm;
using Prism.Mvvm;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    internal class ModelElementViewModel : ViewModel, IFilterableHeader
    {
        public IModelElement Element { get; }

        private string _name;
        public string Name
        {
            get => _name;
            private set => SetProperty(ref _name, value);
        }

        private FilterQuery _query;
        public FilterQuery Query
        {
            get => _query;
            private set => SetProperty(ref _query, value);
        }

        public ModelElementViewModel(IModelElement element, string name)
        {
            Element = element;
            Name = name;
        }

        public bool Filter(FilterQuery query)
        {
            return FilterUtils.Filter(Name, query);
        }

        public void HighlightFilter(FilterQuery query)
        {
            Query = query;
        }
    }

}
