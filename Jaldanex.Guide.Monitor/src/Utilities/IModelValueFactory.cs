using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Utilities
{
    /// <summary>
    /// Factory to create Model.Value instances from Target responses.
    /// </summary>
    public interface IModelValueFactory
    {
        ModelValue CreateByTypeId(int id);
    }
}
