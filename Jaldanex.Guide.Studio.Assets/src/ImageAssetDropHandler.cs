/*
 * Handles dropping an image asset: exported through MEF as a drop handler for the image asset type
 * and the GtfImage widget type, it sizes the widget to the image's pixel dimensions and points its
 * image property at the asset.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Resources;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Tools;
using Jaldanex.Guide.Studio.Tools.DnD;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Utilities;
using IO = System.IO;

namespace Jaldanex.Guide.Studio.Assets.ViewModels {
    [Export(typeof(IModelElementDropHandler))]
    public class ImageAssetDropHandler : SingleWidgetAssetDropHandler {
        protected override string AssetDescriptionType => DefaultAssetDescriptions.Image.Type;

        protected override string WidgetType => "GtfImage";

        [ImportingConstructor]
        public ImageAssetDropHandler(IWidgetService widgetService) : base(widgetService) {
        }

        protected override void SetWidgetProperties(ModelElementDropEventArgs args, IWidget widget) {
            IAsset asset = args.DropData.GetAsset();
            string projectRelativeResourcePath = GetResourcePath(asset);

            // The file is read from the project location joined with the asset's path, while the
            // stored reference uses the resource path from GetResourcePath.
            string rootFile = args.ProjectContext.Location;
            System.Drawing.Size imageSize = GetImageSize(IO.Path.Combine(rootFile, asset.Path));

            SetPropertyValue(widget, "width", new IntModelValue(imageSize.Width));
            SetPropertyValue(widget, "height", new IntModelValue(imageSize.Height));

            SetPropertyValue(widget, "image", new ElementModelValue(new Image {File = projectRelativeResourcePath, Parent = widget}));
        }

        /// <summary>
        /// Being virtual, this can be overridden to supply a size without loading a file; the path
        /// must be absolute, because the Uri constructor throws UriFormatException for a relative
        /// string.
        /// </summary>
        protected virtual System.Drawing.Size GetImageSize(string assetFile) {
            var image = new BitmapImage(new Uri(assetFile));
            var size = new System.Drawing.Size(image.PixelWidth, image.PixelHeight);
            return size;
        }
    }
}
