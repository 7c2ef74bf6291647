/*
 * Supplies preview view models for search results that are datapool items. It is exported through
 * MEF as an ISearchPreviewFactory: CanHandleResult accepts a part by a type test alone, and
 * CreatePreview builds a DatapoolPreviewViewModel from that part, the project context and the
 * injected value editor provider.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Editor.Property.Editor;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Creates previews for datapool item search results.
    /// </summary>
    [Export(typeof(ISearchPreviewFactory))]
    internal class DatapoolPreviewFactory : ISearchPreviewFactory
    {
        private readonly IValueEditorProvider _valueEditorProvider;

        /// <summary>
        /// MEF calls this constructor and supplies the value editor provider from its container.
        /// </summary>
        [ImportingConstructor]
        public DatapoolPreviewFactory(IValueEditorProvider valueEditorProvider)
        {
            _valueEditorProvider = valueEditorProvider;
        }

        public bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            return modelPart is IDpItem;
        }

        public ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart)
        {
            // The cast assumes CanHandleResult returned true for this part; any part that is not
            // an IDpItem throws InvalidCastException here.
            var datapoolItem = (IDpItem)modelPart;
            return new DatapoolPreviewViewModel(datapoolItem, projectContext, _valueEditorProvider);
        }
    }
}
