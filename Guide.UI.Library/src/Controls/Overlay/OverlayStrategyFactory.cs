/*
 * Maps an OverlayMode to one of two strategy instances shared by every Overlay; any other mode,
 * such as Popup, throws ArgumentException. Because the instances are shared, strategies must keep
 * no per-overlay state.
 */
using System;

namespace Jaldanex.Guide.Ui.Controls.Overlay
{
    /// <summary>
    /// Provides the strategy strategy according to the overlay mode.
    /// </summary>
    internal static class OverlayStrategyFactory
    {
        private static readonly IOverlayStrategy DialogStrategy = new DialogOverlayStrategy();
        private static readonly IOverlayStrategy SearchStrategy = new SearchOverlayStrategy();

        public static IOverlayStrategy CreateStrategy(OverlayMode mode)
        {
            switch (mode)
            {
                case OverlayMode.Dialog: return DialogStrategy;
                case OverlayMode.Search: return SearchStrategy;
            }
            throw new ArgumentException();
        }
    }
}
