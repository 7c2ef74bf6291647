using System;
using System.Reflection;
using System.Windows.Controls;

namespace Jaldanex.Guide.Ui.Controls.Internal
{
    /// <summary>
    /// The .NET framework does not provide public access to <see cref="ItemsControl.ItemInfo"/>. This proxy
    /// class gives access to the private instance.
    /// </summary>
    public class ItemInfoProxy
    {
        /// <summary>
        /// <see cref="Type"/> of the private .NET framework class ItemInfo.
        /// </summary>
        public static readonly Type ItemInfoType;

        private static readonly PropertyInfo IndexProperty;

        private static readonly PropertyInfo ItemProperty;

        static ItemInfoProxy()
        {
            Type listBoxType = typeof(ItemsControl);
            ItemInfoType = listBoxType.GetNestedType("ItemInfo", BindingFlags.NonPublic);
            IndexProperty = ItemInfoType.GetProperty("Index", BindingFlags.NonPublic | BindingFlags.Instance);
            ItemProperty = ItemInfoType.GetProperty("Item", BindingFlags.NonPublic | BindingFlags.Instance);
        }

        /// <summary>
        /// Instance of .NET private class ItemInfo.
        /// </summary>
        public object ItemInfo { get; }

        /// <summary>
        /// Index of the item in it's container.
        /// </summary>
        public int Index => (int)IndexProperty.GetValue(ItemInfo);

        /// <summary>
        /// Container item.
        /// </summary>
        public object Item => ItemProperty.GetValue(ItemInfo);

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemInfoProxy" /> class.
        /// </summary>
        /// <param name="itemInfo">Private ItemInfo that should be wrapped.</param>
        public ItemInfoProxy(object itemInfo)
        {
            if (itemInfo.GetType() != ItemInfoType)
            {
                throw new ArgumentException(nameof(itemInfo));
            }

            ItemInfo = itemInfo;
        }
    }
}
