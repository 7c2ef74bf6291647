/*
 * Static catalogue of event group ids. A private enum holds the base ids, and three properties
 * return them as UInt32 sets for default events, key and rotary events, and touch events.
 */
using System;
using System.Collections.Generic;

namespace Jaldanex.Guide.Monitor.Messages.Events
{
    public static class EventGroups
    {
        /// <summary>
        /// 65536 is 2^16, one above the largest UInt16 value; every BaseGroup value is far below
        /// it.
        /// </summary>
        public const uint LOWEST_EXTERNAL_EVENTGROUP_ID = 65536;

        private enum BaseGroup : Int32
        {
            Default = 2,
            KeyInternal = 7,
            KeyExternal = 10,
            RotaryInternal = 9,
            RotaryExternal = 12,
            TouchInternal = 8,
            TouchExternal = 11
        }

        public static IEnumerable<UInt32> DefaultEvents
        {
            get
            {
                // Each read builds a new array, so a caller that changes it affects no later
                // reader.
                return new UInt32[] {
                    (UInt32)BaseGroup.Default};
            }

        }

        public static IEnumerable<UInt32> KeyEvents
        {
            get
            {
                return new UInt32[] {
                    (UInt32)BaseGroup.KeyInternal,
                    (UInt32)BaseGroup.KeyExternal,
                    (UInt32)BaseGroup.RotaryInternal,
                    (UInt32)BaseGroup.RotaryExternal};
            }

        }

        public static IEnumerable<UInt32> TouchEvents
        {
            get
            {
                return new UInt32[] {
                    (UInt32)BaseGroup.TouchInternal,
                    (UInt32)BaseGroup.TouchExternal};
            }
        }

    }
}
