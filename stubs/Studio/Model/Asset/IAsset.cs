// Stand-in for the Studio editor (host program, not in this repository): the assets of a project (files
// under its resource folder) and the descriptions of the asset types.
using System.Collections.Generic;

namespace Jaldanex.Guide.Studio.Model.Asset
{
    public interface IAsset
    {
        /// <summary>The asset's file, relative to the project folder.</summary>
        string Path { get; }

        /// <summary>The type of the asset, as its description names it.</summary>
        string Type { get; }
    }

    public interface IAssetDescription
    {
        string Type { get; }

        /// <summary>The file extensions of the type, lower case with the dot.</summary>
        IEnumerable<string> Filters { get; }
    }
}
