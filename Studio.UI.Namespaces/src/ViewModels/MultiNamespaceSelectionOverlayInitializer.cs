/*
 * Supplies the move overlay with the texts it shows when several namespaces are moved at once: no
 * preselected target, a bold fixed header, and a tooltip listing the source namespaces. For the
 * tooltip, each namespace gets a display name and is paired with that name so the root can still
 * be told apart. The pairs are then sorted with the root first and the rest by the default string
 * comparer, and only the names are emitted as a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Ui;
using Jaldanex.Guide.Ui.Controls.Formatting;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Namespaces.ViewModels
{
    internal class MultiNamespaceSelectionOverlayInitializer : INamespaceSelectionOverlayInitializer
    {
        #region Fields

        private readonly List<INamespace> _namespaces;

        #endregion

        #region Constructors

        public MultiNamespaceSelectionOverlayInitializer(IEnumerable<INamespace> namespaces)
        {
            Precondition.IsNotNull(namespaces, nameof(namespaces));
            // ToList copies the sequence once, so later changes to the passed collection do not
            // reach the tooltip.
            _namespaces = namespaces.ToList();
        }

        #endregion

        #region INamespaceSelectionOverlayInitializer Members

        public INamespace GetInitialSelection()
        {
            // Null means the overlay starts with no namespace selected.
            return null;
        }

        public FormattedString GetMoveFromHeader(IProjectContext projectContext)
        {
            string caption = Resources.MoveToOverlay_From_MultipleNamespaces;
            return new FormattedString().Bold(caption);
        }

        public FormattedString GetMoveFromTooltip(IProjectContext projectContext)
        {
            // The names become dictionary keys, so two namespaces with the same display name would
            // make ToDictionary throw.
            var namespaceNames = _namespaces.ToDictionary(n => GetNamespaceName(n, projectContext))
                .ToList();
            namespaceNames.Sort(Comparison);
            var namespaceList = namespaceNames.Select(e => e.Key);
            return new FormattedString()
                .Text(Resources.MoveToOverlay_From_Tooltip)
                .NewLine()
                .List(namespaceList);
        }

        private string GetNamespaceName(INamespace @namespace, IProjectContext projectContext)
        {
            NameFlags flags = NameFlags.Name | NameFlags.CanonicalName;

            return @namespace.ToPartName(flags, projectContext);
        }

        private int Comparison(KeyValuePair<string, INamespace> x, KeyValuePair<string, INamespace> y)
        {
            // A root entry sorts before any other; for example names B, root and A come out as
            // root, A, B.
            if (x.Value.IsRoot())
            {
                return -1;
            }

            if (y.Value.IsRoot())
            {
                return 1;
            }

            return DefaultStringComparer.DefaultInstance.Compare(x.Key, y.Key);
        }

        #endregion
    }
}
