// Stand-in for the Studio editor (host program, not in this repository): the arguments of an event that
// tells of a changed value, as the Studio hands them to its plug-ins.
using System;

namespace Jaldanex.Guide.Utilities
{
    public class ValueChangedEventArgs<T> : EventArgs
    {
        public ValueChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; }

        public T NewValue { get; }
    }
}
