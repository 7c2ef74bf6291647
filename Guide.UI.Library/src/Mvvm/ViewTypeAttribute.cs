/*
 * Ties a view model class to the view type that WindowFactory creates for it. The attribute may
 * appear once per class, and with Inherited = false, derived view models do not pick it up through
 * inherited attribute lookup.
 */
using System;
using JetBrains.Annotations;

namespace Jaldanex.Guide.Ui.Mvvm
{
    /// <summary>
    /// Assign a specific view type to the view model that this attribute is assigned to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class ViewTypeAttribute : Attribute
    {
        /// <summary>
        /// Creates the ViewType attribute
        /// </summary>
        /// <param name="viewType">The type of the target view</param>
        public ViewTypeAttribute([NotNull] Type viewType)
        {
            // Rejecting null here means a view model that carries the attribute always names a
            // view type.
            if (viewType == null)
            {
                throw new ArgumentNullException(nameof(viewType), $"the {nameof(viewType)} may not be null ");
            }

            ViewType = viewType;
        }

        /// <summary>
        /// Returns the target view type
        /// </summary>
        public Type ViewType { get; private set; }
    }
}
