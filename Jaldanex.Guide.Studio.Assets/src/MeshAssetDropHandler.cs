/*
 * Turns a dropped mesh asset into a single mesh widget. The shared single-widget drop logic
 * accepts assets of the mesh description type and creates a widget of the mesh widget type. It
 * then calls back here so the widget's mesh property points at the asset's file.
 */
using System;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Resources;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Tools.DnD;
using Jaldanex.Guide.Studio.Workbench;

namespace Jaldanex.Guide.Studio.Assets.ViewModels
{
    [Export(typeof(IModelElementDropHandler))]
    public class MeshAssetDropHandler : SingleWidgetAssetDropHandler
    {
        protected override string AssetDescriptionType
        {
            get { return DefaultAssetDescriptions.Mesh.Type; }
        }

        protected override string WidgetType
        {
            get { return "GtfMeshWidget"; }
        }

        [ImportingConstructor]
        public MeshAssetDropHandler(IWidgetService widgetService)
            : base(widgetService)
        {
        }

        protected override void SetWidgetProperties(ModelElementDropEventArgs args, IWidget widget)
        {
            IAsset asset = args.DropData.GetAsset();
            string resourcePath = GetResourcePath(asset);
            // The new Mesh element is parented to the widget and refers to the asset only through
            // its resource path, wrapped as a model value for the "mesh" property.
            SetPropertyValue(widget, "mesh", new ElementModelValue(new Mesh { File = resourcePath, Parent = widget }));
        }
    }
}
