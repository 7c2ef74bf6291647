/*
 * Contract for a view model that shows where an item's value comes from, gives its icon a
 * formatted tooltip and can unsubscribe.
 */
using Jaldanex.Guide.Ui.Controls.Formatting;

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool.ViewModels
{
    public interface ISourceIndicatorViewModel
    {
        SourceIndicator Indicator { get; }
        FormattedString IconToolTip { get; }
        void Unsubscribe();
    }
}
