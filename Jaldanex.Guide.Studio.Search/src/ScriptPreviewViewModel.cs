using System;
using System.Collections.Generic;

using Jaldanex.Guide.Studio.Editor.Script;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Represents a ScriptPreview.
    /// </summary>
    /// <seealso cref="Jaldanex.Guide.Ui.Mvvm.ViewModel" />
    /// <seealso cref="ISearchPreviewViewModel" />
    internal class ScriptPreviewViewModel : ViewModel, ISearchPreviewViewModel, IDisposable
    {
        /// <summary>
        /// The parent of the script
        /// </summary>
        public object ScriptParent { get; set; }

        /// <summary>
        /// The title of the script.
        /// </summary>
        public string ScriptTitle { get; set; }

        /// <inheritdoc/>
        public ScriptFunctionEditorContext Context { get; set; }

        /// <inheritdoc/>
        public string Text { get; set; }

        /// <inheritdoc/>
        public IEnumerable<TextLocation> Locations { get; set; }

        /// <inheritdoc/>
        public ModelPathViewModel BreadCrumb { get; set; }

        /// <inheritdoc/>
        public bool IsBreadCrumbVisible { get; set; }

        /// <summary>
        /// Defines the most recently selected subscript of this SearchPreview
        /// </summary>
        public object SubScript { get; set; }

        /// <summary>
        /// Defines whether the text preview should hide the context.
        /// </summary>
        public bool IsSubScript { get; set; }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            BreadCrumb?.Dispose();
        }
    }
}
