/*
 * A menu category that can be filtered: it matches a query against the text of its header and adds
 * a tooltip whose changes notify bindings.
 */
using Prism.Mvvm;
using System;
using Jaldanex.Guide.Ui.Misc;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    internal class CategoryViewModel : MenuItemViewModel, IFilterableHeader
    {
        public CategoryViewModel()
        {
        }

        private string _tooltip;
        public string Tooltip
        {
            get => _tooltip;
            set
            {
                SetProperty(ref _tooltip, value);
            }
        }

        public bool Filter(FilterQuery query)
        {
            // Matching uses the header's string form, so any header object takes part through its
            // ToString.
            return Header.ToString().Filter(query);
        }

        public void HighlightFilter(FilterQuery query)
        {
        }
    }
}
