using System.Collections;
using System.Collections.ObjectModel;

namespace Jaldanex.Guide.Ui.Behaviors
{
    /// <summary>
    /// List of comparers used to compare two items.
    /// </summary>
    public class ComparerList : ObservableCollection<IComparer>
    {
        /// <summary>
        ///     Default constructor
        /// </summary>
        public ComparerList()
        { }
    }
}
