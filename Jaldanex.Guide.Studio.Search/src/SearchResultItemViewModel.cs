using System.Collections.ObjectModel;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// A search result or a reference of one: the found part, how it is shown and where a jump goes.
    /// </summary>
    public class SearchResultItemViewModel : ViewModel
    {
        private bool _isSelected;
        private ObservableCollection<SearchResultItemViewModel> _references;

        /// <summary>The found part (for a reference: the referencing part).</summary>
        public IModelPart Part { get; set; }

        public IModelPart IconPart { get; set; }

        public IModelPart JumpTarget { get; set; }

        public string Name { get; set; }

        public string Namespace { get; set; }

        public string Type { get; set; }

        public string ReferenceType { get; set; }

        internal SearchCategoryFilterViewModel CategoryFilter { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>The parts that refer to <see cref="Part"/>, once searched.</summary>
        public ObservableCollection<SearchResultItemViewModel> References
        {
            get => _references;
            set => SetProperty(ref _references, value);
        }

        public bool ReferencesSearchPerformed { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
