using Jaldanex.Guide.Interop;

namespace Jaldanex.Guide.Ui.Behaviors
{
    /// <summary>
    ///     Sort Member Path String Comparer is a comparer which compares strings
    ///     in natural order.
    /// </summary>
    public class SortMemberPathStringComparer : SortMemberPathBindingComparer
    {
        /// <inheritdoc />
        protected override int CompareOverride(object x, object y)
        {
            string xString = x as string;
            string yString = y as string;

            if (xString == null)
            {
                return yString == null ? 0 : -1;
            }

            if (yString == null)
            {
                return 1;
            }

            return WinApi.StrCmpLogicalW(xString, yString);
        }
    }
}
