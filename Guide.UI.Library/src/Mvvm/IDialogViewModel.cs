/*
 * Window view model for a dialog with a title, content and an untyped anchor object.
 */
namespace Jaldanex.Guide.Ui.Mvvm
{
    public interface IDialogViewModel : IWindowViewModel
    {
        string Title { get; set; }

        object Content { get; set; }

        object DialogAnchor { get; set; }

        /// <summary>
        /// Takes a nullable result, so a dialog can close with true, false or no result, along with
        /// the window manager to use.
        /// </summary>
        void CloseDialog(bool? dialogResult, IWindowManager windowManager);
    }
}
