// Stand-in for the Studio editor (host program, not in this repository): an asset type: its name (the type),
// tooltip, file extensions and icon resource key.
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Asset;

namespace Jaldanex.Guide.Studio.UI.Assets
{
    public class AssetDescription : IAssetDescription
    {
        public AssetDescription(string type, string tooltip, IEnumerable<string> extensions, string icon)
        {
            Type = type;
            Tooltip = tooltip;
            Extensions = extensions.ToList();
            Icon = icon;
        }

        public string Type { get; }

        public string Tooltip { get; }

        public IList<string> Extensions { get; }

        public IEnumerable<string> Filters => Extensions;

        public string Icon { get; }
    }
}
