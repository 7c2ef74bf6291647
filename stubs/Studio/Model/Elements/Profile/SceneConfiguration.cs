// Stand-in for the Studio editor (host program, not in this repository): the scene configuration of a
// profile (its properties are no search results).
namespace Jaldanex.Guide.Studio.Model.Elements.Profile
{
    public interface ISceneConfiguration : IModelElement
    {
    }
}
