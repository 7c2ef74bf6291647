/*
 * Defines the edit cycle of a cell: editing begins from a routed event, then ends by either
 * committing or cancelling.
 */
using System.Windows;

namespace Jaldanex.Guide.Ui.Controls
{
    public interface IEditableCell
    {
        void BeginEdit(RoutedEventArgs args);

        /// <summary>
        /// Returns a bool, so the caller can tell whether the commit went through.
        /// </summary>
        bool CommitEdit();

        void CancelEdit();
    }
}
