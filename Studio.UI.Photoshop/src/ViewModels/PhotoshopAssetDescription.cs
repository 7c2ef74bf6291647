/*
 * Publishes through MEF's Export attribute one asset description for files with the .psd
 * extension, carrying a localized type name, a tooltip and an icon key string.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.UI.Assets;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    public static class PhotoshopAssetDescription
    {
        [Export]
        public static readonly IAssetDescription Psd = new AssetDescription(
            Resources.AssertDescription_Type_PSD,
            Resources.AssertDescription_Type_PSD_Tooltip,
            new[] { ".psd" },
            "Icon.PS-S");
    }
}
