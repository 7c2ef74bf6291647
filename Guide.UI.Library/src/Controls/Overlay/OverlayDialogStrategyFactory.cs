/*
 * Maps an OverlayMode to a new dialog placement strategy on each call. Popup gets a
 * PopupOverlayDialogStrategy built with the IUiFramework exported by Container.Instance, Dialog
 * gets a DialogOverlayDialogStrategy, and any other mode, such as Search, throws
 * ArgumentException.
 */
using System;
using Jaldanex.Guide.PluginLoader;
using Jaldanex.Guide.Ui.Tools;

namespace Jaldanex.Guide.Ui.Controls.Overlay
{
    /// <summary>
    /// Provides the strategy strategy according to the overlay mode.
    /// </summary>
    internal static class OverlayDialogStrategyFactory
    {
        public static IOverlayDialogStrategy CreateStrategy(OverlayMode mode)
        {
            switch (mode)
            {
                case OverlayMode.Popup: return CreatePopupStrategy();
                case OverlayMode.Dialog: return CreateDialogStrategy();
            }
            throw new ArgumentException("mode");
        }

        private static IOverlayDialogStrategy CreateDialogStrategy()
        {
            return new DialogOverlayDialogStrategy();
        }

        private static IOverlayDialogStrategy CreatePopupStrategy()
        {
            IUiFramework uiFramework = Container.Instance.GetExportedValue<IUiFramework>();
            return new PopupOverlayDialogStrategy(uiFramework);
        }
    }
}
