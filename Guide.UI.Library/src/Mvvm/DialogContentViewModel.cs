/*
 * Holds a dialog's message type, its action list and its content as bindable properties. Every
 * setter goes through SetProperty, so bound views see the changes.
 */
using System.Collections.ObjectModel;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Ui.Mvvm
{
    public class DialogContentViewModel : ViewModel
    {
        private MessageType _messageType;
        /// <summary>
        /// Stays null until a caller assigns a collection.
        /// </summary>
        private ObservableCollection<IDialogActionViewModel> _actions;
        private object _content;

        public MessageType MessageType
        {
            get { return _messageType; }
            set { SetProperty(ref _messageType, value, nameof(MessageType)); }
        }

        public ObservableCollection<IDialogActionViewModel> Actions
        {
            get { return _actions; }
            set { SetProperty(ref _actions, value, nameof(Actions)); }
        }

        public object Content
        {
            get { return _content; }
            set { SetProperty(ref _content, value, nameof(Content)); }
        }

        public DialogContentViewModel()
        {
            // A new dialog content starts with no message type.
            _messageType = MessageType.None;
        }
    }
}
