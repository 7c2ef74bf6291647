using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Editor.Property.Editor;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Property.Editor;
using Jaldanex.Guide.Studio.UiFramework.Services;
using Jaldanex.Guide.Ui.Behaviors;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Animation.ViewModel {
    public interface IVtaListViewModel : IViewModel, IDisposable {

        /// <summary>
        /// The header of <see cref="IVtaListViewModel"/>.
        /// </summary>
        object Header {
            get;
        }

        /// <summary>
        /// Command to create and animation of added to the working set.
        /// </summary>
        ICommand AddCommand {
            get;
        }

        /// <summary>
        /// The current command header.
        /// </summary>
        object AddCommandHeader {
            get;
        }

        /// <summary>
        /// The current command tooltip.
        /// </summary>
        object AddCommandTooltip {
            get;
        }

        /// <summary>
        /// The current icon key.
        /// </summary>
        string IconKey {
            get;
        }

        /// <summary>
        /// The animations of type <see cref="IViewTransitionAnimationViewModel"/>.
        /// </summary>
        IEnumerable<IViewTransitionAnimationViewModel> Animations {
            get;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the list is expanded.
        /// </summary>
        bool IsExpanded {
            get; set;
        }

        /// <summary>
        /// Inidcates if the current <see cref="IVtaListViewModel"/> containes any items.
        /// </summary>
        bool HasItems {
            get; 
        }

        /// <summary>
        /// Related source.
        /// </summary>
        WidgetOrTemplate Source {
            get;
        }

        /// <summary>
        /// Current <see cref="IProjectContext"/> instance.
        /// </summary>
        IProjectContext ProjectContext {
            get;
        }

        /// <summary>
        /// Command to jump to source in the template tree.
        /// </summary>
        ICommand JumpToSourceCommand {
            get;
        }

        /// <summary>
        /// Initailizes the viewmodel.
        /// </summary>
        /// <param name="viewTransitionAnimationConfiguration"></param>
        void Init(IViewTransitionAnimationConfiguration viewTransitionAnimationConfiguration);
    }

    public interface IVtaSelectionProvider {

        /// <summary>
        /// Currently selected item.
        /// </summary>
        IViewTransitionAnimationViewModel SelectedItem {
            get; set;
        }
    }
}
