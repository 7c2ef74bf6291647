using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// The exported result, reference result and preview factories; for a part, the first factory that
    /// handles it is used.
    /// </summary>
    internal class SearchResultFactories
    {
        private readonly IList<ISearchResultFactory> _resultFactories;
        private readonly IList<IReferenceSearchResultFactory> _referenceResultFactories;
        private readonly IList<ISearchPreviewFactory> _previewFactories;

        public SearchResultFactories(IEnumerable<ISearchResultFactory> resultFactories,
            IEnumerable<IReferenceSearchResultFactory> referenceResultFactories,
            IEnumerable<ISearchPreviewFactory> previewFactories)
        {
            _resultFactories = resultFactories.ToList();
            _referenceResultFactories = referenceResultFactories.ToList();
            _previewFactories = previewFactories.ToList();
        }

        public ISearchResultFactory GetResultFactory(IModelPart modelPart, IProjectContext projectContext)
        {
            return Find(_resultFactories, modelPart, projectContext);
        }

        public IReferenceSearchResultFactory GetReferenceResultFactory(IModelPart modelPart, IProjectContext projectContext)
        {
            return Find(_referenceResultFactories, modelPart, projectContext);
        }

        public ISearchPreviewFactory GetPreviewFactory(IModelPart modelPart, IProjectContext projectContext)
        {
            return Find(_previewFactories, modelPart, projectContext);
        }

        /// <summary>
        /// The references that the model holds only implicitly (a state's parent state, a widget's view), as
        /// reference parts made by the reference factories.
        /// </summary>
        public IEnumerable<IModelPart> GetVirtualReferences(IModelPart modelPart, IProjectContext projectContext)
        {
            return _referenceResultFactories.SelectMany(factory => factory.GetVirtualReferences(projectContext, modelPart)).ToList();
        }

        private static T Find<T>(IEnumerable<T> factories, IModelPart modelPart, IProjectContext projectContext)
            where T : class, ISearchFactory
        {
            return modelPart == null ? null : factories.FirstOrDefault(factory => factory.CanHandleResult(projectContext, modelPart));
        }
    }
}
