/*
 * Handles dropping an IBL asset: exported through MEF as a drop handler, it binds to the IBL asset
 * type and the GtfImageBasedLight widget type and fills the widget in SetWidgetProperties.
 */
using System.ComponentModel.Composition;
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
    public class IBLAssetDropHandler : SingleWidgetAssetDropHandler {
        protected override string AssetDescriptionType => DefaultAssetDescriptions.IBL.Type;

        protected override string WidgetType => "GtfImageBasedLight";

        [ImportingConstructor]
        public IBLAssetDropHandler(IWidgetService widgetService) : base(widgetService) {
        }

        /// <summary>
        /// The widget's ibl property receives a new IBL element whose File is the resource path
        /// from GetResourcePath and whose Parent is the widget itself.
        /// </summary>
        protected override void SetWidgetProperties(ModelElementDropEventArgs args, IWidget widget) {
            IAsset asset = args.DropData.GetAsset();
            string projectRelativePath = GetResourcePath(asset);

            SetPropertyValue(widget, "ibl", new ElementModelValue(new IBL {File = projectRelativePath, Parent = widget}));
        }
    }
}
