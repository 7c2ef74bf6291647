/*
 * Shows one shared ToolTip that lists the tooltip texts of all markers at a hovered offset, and
 * closes it when hovering stops.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ICSharpCode.AvalonEdit.Editing;

namespace Jaldanex.Guide.Ui.CodeEditor.Marker
{
    internal class TextMarkerTooltipController
    {
        private readonly IMarkerServiceInternal _markerService;

        public ToolTip ToolTip { get; }

        public TextMarkerTooltipController(IMarkerServiceInternal markerService)
        {
            _markerService = markerService;
            ToolTip = new ToolTip();
        }

        #region Mouse Event Handler

        public bool OnMouseHover(UIElement placementTarget, int offset)
        {
            // Drops markers that have no tooltip text, and materializes the list so it can be
            // counted and then joined.
            var markers = _markerService.GetTextMarkersForOffset(offset).Where(m => m.ToolTip != null).ToList();
            if (markers.Count == 0)
            {
                // Returning false tells the caller nothing was shown, for example when hovering
                // over plain text or over markers with no tooltip.
                return false;
            }

            // Two markers at the offset give two lines of text, in the order the service returns
            // them.
            string tooltipText = string.Join("\n", markers.Select(e => e.ToolTip));

            ToolTip.PlacementTarget = placementTarget;
            // Places the tooltip at the mouse pointer rather than relative to the target's bounds.
            ToolTip.Placement = PlacementMode.Mouse;
            ToolTip.Content = tooltipText;
            ToolTip.IsOpen = true;
            return true;
        }

        public void OnMouseHoverStopped()
        {
            ToolTip.IsOpen = false;
        }

        #endregion
    }
}
