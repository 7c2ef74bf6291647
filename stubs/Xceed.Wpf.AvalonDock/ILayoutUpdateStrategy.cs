// Stand-in for Xceed AvalonDock: the hook a DockingManager consults before and after it inserts a
// content that comes from its AnchorablesSource.
namespace Xceed.Wpf.AvalonDock.Layout
{
    public interface ILayoutUpdateStrategy
    {
        /// <summary>Returns true when it has placed the anchorable itself.</summary>
        bool BeforeInsertAnchorable(LayoutRoot layout, LayoutAnchorable anchorableToShow, ILayoutContainer destinationContainer);

        void AfterInsertAnchorable(LayoutRoot layout, LayoutAnchorable anchorableShown);

        /// <summary>Returns true when it has placed the document itself.</summary>
        bool BeforeInsertDocument(LayoutRoot layout, LayoutDocument anchorableToShow, ILayoutContainer destinationContainer);

        void AfterInsertDocument(LayoutRoot layout, LayoutDocument anchorableShown);
    }
}
