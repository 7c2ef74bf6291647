// Stand-in for the Studio editor (host program, not in this repository): the asset types the Studio knows
// itself: images, meshes and image-based lights.
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.UI.Assets;

namespace Jaldanex.Guide.Studio.Model.Asset
{
    public static class DefaultAssetDescriptions
    {
        [Export]
        public static readonly IAssetDescription Image = new AssetDescription("Images", "Image files", new[] { ".png", ".jpg", ".jpeg", ".bmp" }, "Icon.Image");

        [Export]
        public static readonly IAssetDescription Mesh = new AssetDescription("Meshes", "3D meshes", new[] { ".fbx", ".obj" }, "Icon.Mesh");

        [Export]
        public static readonly IAssetDescription IBL = new AssetDescription("IBL", "Image-based lights", new[] { ".hdr", ".dds" }, "Icon.IBL");
    }
}
