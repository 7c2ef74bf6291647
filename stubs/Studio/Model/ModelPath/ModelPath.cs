// Stand-in for the Studio editor (host program, not in this repository): the older path to a model part,
// which files of the older API still name.
namespace Jaldanex.Guide.Studio.Model.ModelPath
{
    public class ModelPath
    {
    }
}
