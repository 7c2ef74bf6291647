/*
 * A DataGrid subclass that gives its own subclasses access to non-public DataGrid properties and
 * methods through reflection. Each member is looked up once into a static field, and each wrapper
 * reads or invokes it on this instance, casting the result or wrapping item-info values in
 * ItemInfoProxy. Exceptions thrown inside invoked methods arrive wrapped in
 * TargetInvocationException, as with any reflected Invoke.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Jaldanex.Guide.Ui.Controls.Internal
{
    public class DataGridInternal : DataGrid
    {
        /// <summary>
        /// Each lookup asks DataGrid for a non-public instance member by name, once when the type
        /// is first used, and the result is shared by every instance.
        /// </summary>
        private static readonly PropertyInfo CurrentCellContainerProperty = typeof(DataGrid).GetProperty("CurrentCellContainer", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly PropertyInfo CurrentInfoProperty = typeof(DataGrid).GetProperty("CurrentInfo", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly PropertyInfo IsAddingNewItemProperty = typeof(DataGrid).GetProperty("IsAddingNewItem", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly PropertyInfo IsEditingCurrentCellProperty = typeof(DataGrid).GetProperty("IsEditingCurrentCell", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly PropertyInfo IsEditingRowItemProperty = typeof(DataGrid).GetProperty("IsEditingRowItem", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly MethodInfo CommitAnyEditMethod = typeof(DataGrid).GetMethod("CommitAnyEdit", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly MethodInfo ItemInfoFromIndexMethod = typeof(DataGrid).GetMethod("ItemInfoFromIndex", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly MethodInfo SelectAndEditOnFocusMoveMethod = typeof(DataGrid).GetMethod("SelectAndEditOnFocusMove", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly MethodInfo SetCurrentValueInternalMethod = typeof(DataGrid).GetMethod("SetCurrentValueInternal", BindingFlags.Instance | BindingFlags.NonPublic);

        protected DataGridCell CurrentCellContainer => (DataGridCell)CurrentCellContainerProperty.GetValue(this);
        /// <summary>
        /// A new ItemInfoProxy is created on every read, wrapping whatever the property returns at
        /// that moment.
        /// </summary>
        protected ItemInfoProxy CurrentInfo => new ItemInfoProxy(CurrentInfoProperty.GetValue(this));
        protected bool IsAddingNewItem => (bool)IsAddingNewItemProperty.GetValue(this);
        protected bool IsEditingCurrentCell => (bool)IsEditingCurrentCellProperty.GetValue(this);
        protected bool IsEditingRowItem => (bool)IsEditingRowItemProperty.GetValue(this);

        /// <summary>
        /// The target takes no parameters, hence the empty argument array; its bool result is
        /// unboxed.
        /// </summary>
        protected bool CommitAnyEdit() => (bool)CommitAnyEditMethod.Invoke(this, new object[] { });

        protected ItemInfoProxy ItemInfoFromIndex(int index)
        {
            var info = ItemInfoFromIndexMethod.Invoke(this, new object[] { index });
            return new ItemInfoProxy(info);
        }

        protected void SetCurrentValueInternal(DependencyProperty property, object value)
        {
            SetCurrentValueInternalMethod.Invoke(this, new object[] { property, value });
        }

        /// <summary>
        /// Invoke matches arguments by position, so this order must match the target method's
        /// parameter order.
        /// </summary>
        protected void SelectAndEditOnFocusMove(KeyEventArgs e, DataGridCell oldCell, bool wasEditing, bool allowsExtendSelect, bool ignoreControlKey)
        {
            SelectAndEditOnFocusMoveMethod.Invoke(this, new object[] { e, oldCell, wasEditing, allowsExtendSelect, ignoreControlKey });
        }
    }
}
