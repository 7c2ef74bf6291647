// Stand-in for the Studio editor (host program, not in this repository): a drop onto a tree item that tells
// whether it goes before, after or into the item (from where on the item the mouse is: top quarter, bottom
// quarter, else into); the handler writes back the order it used.
using System.Windows;
using Jaldanex.Guide.Studio.Tools.DnD;

namespace Jaldanex.Guide.Studio.Behavior
{
    public class OrderDropEventArgs : DropEventArgs
    {
        public OrderDropEventArgs(object dropItem, IDataObject data, DropOrder requestedOrderMode) : base(dropItem, data)
        {
            RequestedOrderMode = requestedOrderMode;
            OrderMode = requestedOrderMode;
        }

        public DropOrder RequestedOrderMode { get; }

        public DropOrder OrderMode { get; set; }

        /// <summary>The order for a drop at the height y of an item of the given height.</summary>
        public static DropOrder GetOrder(double y, double height)
        {
            return y < height / 4 ? DropOrder.Before : y > height * 3 / 4 ? DropOrder.After : DropOrder.Into;
        }
    }
}
