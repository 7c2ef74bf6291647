/*
 * Tree node headers that can be matched against, and highlight, a filter query.
 */
using Jaldanex.Guide.Ui.Misc;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    internal interface IFilterableHeader
    {
        bool Filter(FilterQuery filter);

        void HighlightFilter(FilterQuery filter);
    }
}
