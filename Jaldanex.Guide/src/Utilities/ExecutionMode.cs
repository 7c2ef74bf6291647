using System;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Describes the execution mode
    /// </summary>
    [Flags]
    public enum ExecutionMode
    {
        /// <summary>
        /// Console mode
        /// </summary>
        Console = 0x00,

        /// <summary>
        /// GUI mode
        /// </summary>
        Gui = 0x01,

        /// <summary>
        /// Hosted by another program, with neither console nor window
        /// </summary>
        Offline = 0x02,
    }
}
