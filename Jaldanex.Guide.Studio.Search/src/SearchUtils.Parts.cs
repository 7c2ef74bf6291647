using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    internal static partial class SearchUtils
    {
        /// <summary>
        /// The template the part is or lies in, or null.
        /// </summary>
        public static IWidgetTemplate GetTemplate(IModelPart modelPart)
        {
            return modelPart?.GetRootTemplate();
        }
    }
}
