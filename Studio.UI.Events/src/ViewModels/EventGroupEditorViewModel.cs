/*
 * Backs an editable cell that chooses one event group from a list. BeginEdit remembers the current
 * selection, CancelEdit puts it back, and CommitEdit forgets it and invokes the ChangeEventGroup
 * callback.
 */
using Jaldanex.Guide.Studio.Model.Elements.Event;
using System;
using System.Collections.Generic;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    public class EventGroupEditorViewModel : Ui.Mvvm.ViewModel, Ui.Controls.IEditableCell
    {
        private IEventGroup _selectedEventGroup;
        /// <summary>
        /// Selection as it stood when editing began; it is null after a commit.
        /// </summary>
        private IEventGroup _tmpEventGroup;

        public IEnumerable<IEventGroup> EventGroups { get; set; }

        public Action ChangeEventGroup { get; set; }

        public IEventGroup SelectedEventGroup
        {
            get
            {
                return _selectedEventGroup;
            }
            set
            {
                SetProperty(ref _selectedEventGroup, value, nameof(SelectedEventGroup));
            }
        }

        public void BeginEdit(System.Windows.RoutedEventArgs args)
        {
            _tmpEventGroup = SelectedEventGroup;
        }

        public bool CommitEdit()
        {
            _tmpEventGroup = null;

            // The callback runs only if one was assigned.
            ChangeEventGroup?.Invoke();
            return true;
        }

        public void CancelEdit()
        {
            // If no edit has begun since the last commit, this sets the selection to null.
            SelectedEventGroup = _tmpEventGroup;
        }
    }
}
