/*
 * Compares strings in natural order (as Explorer does: "Item2" before "Item10"), null first. As an
 * IComparer of objects (a CollectionView's CustomSort, a ComparerList) it compares the strings the
 * selector takes from the objects; DefaultInstance takes their ToString().
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jaldanex.Guide.Interop;

namespace Jaldanex.Guide.Ui
{
    public class DefaultStringComparer : IComparer, IComparer<string>
    {
        public static readonly DefaultStringComparer DefaultInstance = new DefaultStringComparer(o => o?.ToString());

        private readonly Func<object, string> _selector;

        public DefaultStringComparer(Func<object, string> selector)
        {
            _selector = selector ?? throw new ArgumentNullException(nameof(selector));
        }

        public int Compare(object x, object y)
        {
            return Compare(x == null ? null : _selector(x), y == null ? null : _selector(y));
        }

        public int Compare(string x, string y)
        {
            if (x == null)
            {
                return y == null ? 0 : -1;
            }

            return y == null ? 1 : WinApi.StrCmpLogicalW(x, y);
        }
    }

    public class DefaultStringComparer<T> : DefaultStringComparer
    {
        public DefaultStringComparer(Func<T, string> selector) : base(o => selector((T)o))
        {
        }
    }
}
