using System;
using System.Diagnostics.CodeAnalysis;

namespace Jaldanex.Guide.Monitor.Ui.Watchlist
{
    /// <summary>
    /// Exception class for watchlist import and export errors.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:Elements must appear in the correct order", Justification = "Exception shall be located after C'tor.")]
    internal class WatchlistException : Exception
    {
        public WatchlistException(string message) : base(message) { }
    }
}
