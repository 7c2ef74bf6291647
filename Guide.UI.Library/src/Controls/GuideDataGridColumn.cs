/*
 * Adds an attached KeyEnterHandling property to the DataGrid column base, defaulting to Inherited.
 * Any element can carry its own Enter-key setting, read and written through the static Get and Set
 * accessors.
 */
using System.Windows;
using System.Windows.Controls;

namespace Jaldanex.Guide.Ui.Controls
{
    public abstract class GuideDataGridColumn : DataGridColumn
    {

        public static readonly DependencyProperty KeyEnterHandlingProperty =
            DependencyProperty.RegisterAttached("KeyEnterHandling", typeof(DataGridKeyEnterHandling), typeof(GuideDataGridColumn), new FrameworkPropertyMetadata(DataGridKeyEnterHandling.Inherited));

        /// <summary>
        /// The attribute makes the designer offer this property on elements nested at any depth
        /// under a column, not only on direct children.
        /// </summary>
        [AttachedPropertyBrowsableForChildren(IncludeDescendants = true)]
        public static DataGridKeyEnterHandling GetKeyEnterHandling(DependencyObject d)
        {
            return (DataGridKeyEnterHandling)d.GetValue(KeyEnterHandlingProperty);
        }

        public static void SetKeyEnterHandling(DependencyObject d, DataGridKeyEnterHandling value)
        {
            d.SetValue(KeyEnterHandlingProperty, value);
        }
    }
}
