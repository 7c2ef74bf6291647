/*
 * Lets each search factory report whether it can handle a given model part.
 */
namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    using Model.Elements;

    public interface ISearchFactory 
    {
        bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart);
    }
}
