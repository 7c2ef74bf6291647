/*
 * Answers questions about view models hosted in an AvalonDock layout and carries out tab selection
 * and auto-hide toggling on them. Every call first searches the docking manager's layout tree
 * depth-first for the LayoutContent whose Content is the given view model by reference. It then
 * acts on that element or on its parent pane. Nothing is cached, so results always reflect the
 * layout at call time, and a view model absent from the layout yields an empty result, false or no
 * action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Ui.ViewModels;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;
namespace Jaldanex.Guide.Ui.Docking
{
    /// <inheritdoc cref="IDockingLayout" />
    internal class DockingLayout : IDockingLayout
    {
        #region Fields

        private readonly DockingManager _dockingManager;

        #endregion

        #region Construction

        /// <summary>
        ///     Initializes a new instance of the <see cref="DockingLayout" /> class.
        /// </summary>
        /// <param name="dockingManager">The docking manager.</param>
        /// <exception cref="System.ArgumentNullException">dockingManager</exception>
        public DockingLayout(DockingManager dockingManager)
        {
            // Null is rejected here so that later calls can use _dockingManager without checks.
            _dockingManager = dockingManager ?? throw new ArgumentNullException(nameof(dockingManager));
        }

        #endregion

        #region IDockingLayout

        /// <inheritdoc />
        public IEnumerable<IComponentViewModel> GetComponentsInGroup(IComponentViewModel part)
        {
            var layoutElement = GetLayoutElement(part);
            if (layoutElement == null)
            {
                return Enumerable.Empty<IComponentViewModel>(); // Not available
            }

            var parent = layoutElement.Parent;
            if (parent == null)
            {
                return Enumerable.Empty<IComponentViewModel>(); // No group
            }

            // The queried part itself is included. The result is evaluated lazily, so enumeration
            // sees the pane's children at that moment; children that are not LayoutContent, or
            // whose content is not IComponentViewModel, are skipped.
            return parent.Children
                .OfType<LayoutContent>()
                .Select(lc => lc.Content)
                .OfType<IComponentViewModel>();
        }

        /// <inheritdoc />
        public void SelectComponentInGroup(IComponentViewModel part)
        {
            var layoutContent = GetLayoutElement(part) as LayoutContent;
            if (layoutContent == null)
            {
                return;
            }

            // Only parents implementing ILayoutContentSelector can switch tabs; other containers
            // leave the selection unchanged.
            if (!(layoutContent.Parent is ILayoutContentSelector tabGroup))
            {
                return;
            }

            // Are we actually a member of the group?
            var tabIndex = tabGroup.IndexOf(layoutContent);
            if (tabIndex < 0)
            {
                return;
            }

            // Selecting by index makes the part the visible tab of its pane.
            tabGroup.SelectedContentIndex = tabIndex;
        }

        /// <inheritdoc />
        public bool IsComponentFloating(IComponentViewModel part)
        {
            var content = GetLayoutElement(part) as LayoutContent;
            if (content == null)
            {
                return false;
            }
            return content.IsFloating;
        }

        /// <inheritdoc />
        public bool IsComponentAutoHidden(IComponentViewModel part)
        {
            // Documents are LayoutContent but not LayoutAnchorable, so they always report false
            // here and are ignored by ToggleAutoHiddenComponent.
            var content = GetLayoutElement(part) as LayoutAnchorable;
            if (content == null)
            {
                return false;
            }
            return content.IsAutoHidden;
        }

        /// <inheritdoc />
        public void ToggleAutoHiddenComponent(IComponentViewModel part)
        {
            var content = GetLayoutElement(part) as LayoutAnchorable;
            if (content == null)
            {
                return;
            }

            content.ToggleAutoHide();
        }

        #endregion

        #region Helpers

        private ILayoutElement GetLayoutElement(IComponentViewModel part)
        {
            return GetLayoutElementRecursive(part, _dockingManager.Layout);
        }

        private ILayoutElement GetLayoutElementRecursive(IComponentViewModel part, ILayoutElement layoutElement)
        {
            // The == compares references, since operators are not looked up on interfaces, so an
            // equal but distinct view model is not found.
            if (layoutElement is LayoutContent content && content.Content == part)
            {
                return content;
            }

            // A leaf that is not a container ends this branch of the search.
            if (!(layoutElement is ILayoutContainer container))
            {
                return null;
            }

            // FirstOrDefault stops at the first hit, so if a view model appears twice, the first
            // in child order wins and later siblings are not searched.
            var linqedLayoutElement = container.Children
                .Select(c => GetLayoutElementRecursive(part, c))
                .FirstOrDefault(e => e != null);
            return linqedLayoutElement;
        }
        #endregion
    }
}
