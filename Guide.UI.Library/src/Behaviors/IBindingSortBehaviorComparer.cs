using System.Collections;

namespace Jaldanex.Guide.Ui.Behaviors
{
    /// <summary>
    /// A comparer of SortDataGridBehavior that holds bindings: it receives the data grid's
    /// DataContext and is asked to update its bindings when that changes.
    /// </summary>
    public interface IBindingSortBehaviorComparer : IComparer
    {
        object DataContext { get; set; }

        void UpdateBindings();
    }
}
