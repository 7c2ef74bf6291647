/*
 * A search factory that describes a model part as a plain search result, giving its category,
 * name, the part to jump to and the part that supplies its icon.
 */
namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    using Model.Elements;

    public interface ISearchResultFactory : ISearchFactory
    {
        SearchCategory GetResultCategory(IProjectContext projectContext, IModelPart modelPart);

        string GetResultName(IProjectContext projectContext, IModelPart modelPart);

        IModelPart GetJumpTarget(IProjectContext projectContext, IModelPart modelPart);

        IModelPart GetIconPart(IProjectContext projectContext, IModelPart modelPart);
    }
}
