/*
 * A search factory that builds a preview view model for a model part within a project context.
 */
namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    using Model.Elements;

    public interface ISearchPreviewFactory : ISearchFactory
    {
        ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart);
    }
}
