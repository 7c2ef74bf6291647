/*
 * Shared drop logic for assets that become exactly one widget. Subclasses name the asset type they
 * accept and the widget type to build, and fill in the new widget's properties from the drop.
 * Creation runs inside one model action, so building the widget, setting its properties and saving
 * it all happen in a single session.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.TargetTypes;
using Jaldanex.Guide.Studio.Tools.DnD;

namespace Jaldanex.Guide.Studio.Assets.ViewModels
{
    public abstract class SingleWidgetAssetDropHandler : AssetElementDropHandlerBase
    {
        private readonly IWidgetService _widgetService;

        protected abstract string AssetDescriptionType { get; }

        protected abstract void SetWidgetProperties(ModelElementDropEventArgs args, IWidget widget);

        protected SingleWidgetAssetDropHandler(IWidgetService widgetService)
        {
            _widgetService = widgetService;
        }

        protected override bool CanHandleAsset(IAsset asset)
        {
            // Case-sensitive ordinal comparison, so an asset whose Type is null is rejected
            // instead of throwing.
            return AssetDescriptionType.Equals(asset.Type);
        }

        protected override Task<IWidget> CreateWidget(ModelElementDropEventArgs args)
        {
            var target = (IWidget)args.TargetElement;
            // The insert index is taken from the element that was dropped on, before the next line
            // may replace that element with the actual target.
            int index = GetListInsertLocation(target, args.ActualDropOrder);
            target = GetActualTarget(args.ActualDropOrder, target);
            Point position = GetWidgetPosition(args);
            IProjectContext projectContext = args.ProjectContext;
            // The lookup yields null if the type name is missing or is not a widget type.
            var widgetType = projectContext.TypeManager.FindType(WidgetType) as IWidgetType;
            return ModelAction.Execute(projectContext, session =>
                {
                    var result = _widgetService.CreateWidget(session, projectContext, target, widgetType,
                        null, (int)position.X, (int)position.Y, index, (w) =>
                        {
                            SetWidgetProperties(args, w);
                        });
                    // The widget is saved first, then its parent is saved as well.
                    session.SaveHierarchy(result);
                    result.Parent.Save(session);
                    return result;
                });
        }
    }
}
