/*
 * Serves as the base dialog window view model. The ViewType attribute ties it to the Dialog view,
 * and closing is handed to the window manager.
 */
using JetBrains.Annotations;

namespace Jaldanex.Guide.Ui.Mvvm
{
    [ViewType(typeof(Views.Dialog))]
    public class DialogViewModel : WindowViewModel, IDialogViewModel
    {
        private string _title;
        [CanBeNull] private object _content;
        [CanBeNull] private object _dialogAnchor;

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value, nameof(Title)); }
        }

        public object DialogAnchor
        {
            get { return _dialogAnchor; }
            set { SetProperty(ref _dialogAnchor, value, nameof(DialogAnchor)); }
        }

        [CanBeNull]
        public object Content
        {
            get { return _content; }
            set { SetProperty(ref _content, value, nameof(Content)); }
        }

        public virtual void CloseDialog(bool? dialogResult, [NotNull] IWindowManager windowManager)
        {
            // The dialog passes itself so the window manager can find its window. The method is
            // virtual so subclasses can change how closing happens.
            windowManager.SetDialogResultAndCloseWindow(dialogResult, this);
        }
    }
}
