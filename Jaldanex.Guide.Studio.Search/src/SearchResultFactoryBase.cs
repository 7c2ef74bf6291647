/*
 * Abstract base for search result factories. Subclasses decide acceptance, category and name,
 * while the jump target is always the part itself and the icon part defaults to it.
 */
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Base class for all search result factories.
    /// </summary>
    public abstract class SearchResultFactoryBase : ISearchResultFactory
    {
        public abstract bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart);

        public abstract SearchCategory GetResultCategory(IProjectContext projectContext, IModelPart modelPart);

        public abstract string GetResultName(IProjectContext projectContext, IModelPart modelPart);

        /// <summary>
        /// This method is not virtual, so subclasses cannot redirect navigation away from the
        /// result part.
        /// </summary>
        public IModelPart GetJumpTarget(IProjectContext projectContext, IModelPart modelPart)
        {
            return modelPart;
        }

        public virtual IModelPart GetIconPart(IProjectContext projectContext, IModelPart modelPart)
        {
            return modelPart;
        }
    }
}
