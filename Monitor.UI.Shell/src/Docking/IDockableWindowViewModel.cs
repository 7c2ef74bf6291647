using System;
using System.ComponentModel;
using Jaldanex.Guide.Ui.Docking;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Monitor.Ui.Docking
{
    public interface IDockableWindowViewModel : IToolComponentViewModel, INotifyPropertyChanged, IDisposable, IClosableComponent
    {
        /// <summary>
        /// Gets the title of the underlying view model.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Gets the content ID used for displaying the underlying view model.
        /// </summary>
        string ContentId { get; }

        /// <summary>
        /// Gets the part of the content ID that identifies the underlying view model.
        /// </summary>
        string BaseContentId { get; }

        /// <summary>
        /// Gets the content.
        /// </summary>
        object Content { get; }
    }
}
