/*
 * Code-behind that only builds the XAML panel: an add button docked above a grid.
 */
namespace Jaldanex.Guide.Studio.Events.Views
{
  using System.Windows.Controls;

  /// <summary>
  /// Interaktionslogik für EventComponentView.xaml
  /// </summary>
  public partial class EventComponentView : UserControl
  {
    #region Functions

    public EventComponentView()
    {
      // Creates the AddEvent and EventComponentViewData fields from the XAML.
      InitializeComponent();
    }

    #endregion
  }
}
