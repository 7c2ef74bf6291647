using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// View model for no preview at all.
    /// </summary>
    internal class NoPreviewViewModel : ViewModel, ISearchPreviewViewModel
    {
        public static readonly NoPreviewViewModel Instance = new NoPreviewViewModel();

        private NoPreviewViewModel()
        {
        }

        public void Dispose()
        {
        }
    }
}
