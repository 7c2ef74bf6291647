using System.Collections;

namespace Jaldanex.Guide.Ui.Behaviors
{
    /// <summary>
    /// A column comparer that is told the SortMemberPath of the column it sorts.
    /// </summary>
    public interface ISortMemberPathComparer : IComparer
    {
        void SetSortMemberPath(string path);
    }
}
