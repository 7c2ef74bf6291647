using System.Collections;
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.UiFramework.Services;
using Jaldanex.Guide.Ui.Behaviors;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Animation.ViewModel {
    /// <summary>
    /// Inner view model for hierarchical usages of <see cref="IVtaListViewModel"/>.
    /// </summary>
    internal interface IVtaListHierarchyViewModel : IViewModel {

        /// <summary>
        /// Gets a value indicating whether there is any animation in this or / and derived animation collections.
        /// </summary>
        bool HasItems {
            get;
        }

        /// <summary>
        /// Gets the animations of the <see cref="IWidget" /> root element.
        /// </summary>
        IVtaListViewModel Animations {
            get;
        }

        IEnumerable<IVtaListViewModel> DerivedAnimations { get; }

    }
}
