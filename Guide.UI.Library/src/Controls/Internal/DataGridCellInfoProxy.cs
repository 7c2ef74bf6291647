/*
 * Builds a DataGridCellInfo through its non-public constructor that takes an item-info object, a
 * column and an owner grid. The static constructor finds that constructor once by reflection, and
 * ItemInfoProxy supplies both the parameter type and the wrapped value.
 */
using System;
using System.Reflection;
using System.Windows.Controls;

namespace Jaldanex.Guide.Ui.Controls.Internal
{
    public class DataGridCellInfoProxy
    {
        public DataGridCellInfo DataGridCellInfo { get; }

        private static readonly ConstructorInfo CtorItemInfo;
        static DataGridCellInfoProxy()
        {
            CtorItemInfo = typeof(DataGridCellInfo).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { ItemInfoProxy.ItemInfoType, typeof(DataGridColumn), typeof(DataGrid) }, null);
        }

        /// <summary>
        /// Initializes a new instance of the DataGridCellInfoExtended class. Column and Owner are allowed to be null.
        /// </summary>
        public DataGridCellInfoProxy(ItemInfoProxy info, DataGridColumn column, DataGrid owner)
        {
            // info must not be null, since its ItemInfo is read here.
            DataGridCellInfo = (DataGridCellInfo)CtorItemInfo.Invoke(new object[] { info.ItemInfo, column, owner });
        }
    }
}
