using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Markup;

namespace Jaldanex.Guide.Ui.Behaviors
{
    /// <summary>
    ///     Behavior for specifying custom sorting behaviors of a data grid column
    /// </summary>
    [ContentProperty("Comparers")]
    public class SortDataGridColumnBehavior : Behavior<DataGridColumn>
    {
        /// <summary>
        ///     List of comparers, used for sorting the column of the observed DataGrid.
        ///     The comparers are used in the order they are given.
        /// </summary>
        public ComparerList Comparers
        {
            get => (ComparerList) GetValue(ComparersProperty);

            private set => SetValue(ComparersPropertyKey, value);
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public SortDataGridColumnBehavior()
        {
            Comparers = new ComparerList();
        }

        /// <summary>
        /// Dependency property for comparers.
        /// </summary>
        private static readonly DependencyPropertyKey ComparersPropertyKey = DependencyProperty.RegisterReadOnly(
            "Comparers",
            typeof(ComparerList),
            typeof(SortDataGridColumnBehavior),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Dependency property for comparers.
        /// </summary>
        public static readonly DependencyProperty ComparersProperty = ComparersPropertyKey.DependencyProperty;

    }
}
