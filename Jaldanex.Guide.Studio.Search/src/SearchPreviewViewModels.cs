using System;
using Jaldanex.Guide.Studio.UI.Search;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// What the preview area of the search overlay shows for the selected result.
    /// </summary>
    public interface ISearchPreviewViewModel : IViewModel, IDisposable
    {
    }

    /// <summary>
    /// The preview of a result whose element was deleted.
    /// </summary>
    internal class DeadPreviewViewModel : ViewModel, ISearchPreviewViewModel
    {
        public static readonly DeadPreviewViewModel Instance = new DeadPreviewViewModel();

        private DeadPreviewViewModel()
        {
        }

        public string Message => Resources.DeadPreviewViewModel_Message;

        public void Dispose()
        {
        }
    }
}
