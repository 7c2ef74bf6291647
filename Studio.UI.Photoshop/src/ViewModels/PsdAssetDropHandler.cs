/*
 * Handles a PSD asset dropped onto a widget. CanHandleAsset accepts only assets whose type equals
 * the PSD asset type. CreateWidget wraps ImportPsd in a DelegateAction labelled "Import PSD" and
 * returns the task from ExecuteParallel. ImportPsd asks the import controller for a widget at the
 * drop point. When it gets one, it runs AddToModel inside a model write session, which inserts the
 * widget under the resolved drop target with a name unique among that target's children.
 */
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Assets.ViewModels;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.DefaultName;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.TaskManager;
using Jaldanex.Guide.Studio.Tools.DnD;
using Jaldanex.Guide.Studio.Workbench;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    [Export(typeof(IModelElementDropHandler))]
    internal class PsdAssetDropHandler : AssetElementDropHandlerBase
    {
        private readonly IPsdImportController _importController;
        private readonly IDefaultNameService _defaultNameService;

        [ImportingConstructor]
        public PsdAssetDropHandler(IPsdImportController importController, IDefaultNameService defaultNameService)
        {
            _importController = importController;
            _defaultNameService = defaultNameService;
        }

        protected override bool CanHandleAsset(IAsset asset)
        {
            return PhotoshopAssetDescription.Psd.Type.Equals(asset.Type);
        }

        protected override Task<IWidget> CreateWidget(ModelElementDropEventArgs args)
        {
            // The action is built with CancellationToken.None, so it cannot be cancelled through
            // this token.
            var importAction = new DelegateAction<IWidget>(() => ImportPsd(args), "Import PSD", CancellationToken.None, true);
            return importAction.ExecuteParallel();
        }

        private IWidget ImportPsd(ModelElementDropEventArgs args)
        {
            var projectContext = args.ProjectContext;
            var asset = args.DropData.GetAsset();
            // Drop coordinates are truncated to int and clamped at 0, so a drop at (-12.7, 30.9)
            // imports at (0, 30).
            int x = System.Math.Max(0, (int) args.Position.X);
            int y = System.Math.Max(0, (int) args.Position.Y);
            var widget = _importController.Import(projectContext, asset, x, y);
            if (widget != null)
            {
                // Wait blocks until the soft model action finishes, so the widget is already in
                // the model when ImportPsd returns it. A null result from the import skips the
                // model change and is returned as null.
                ModelAction.Execute(args.ProjectContext, session => AddToModel(session, widget, args), ExecutionMode.Soft).Wait();
            }
            return widget;
        }

        private void AddToModel(IWriteSession session, IWidget widget, ModelElementDropEventArgs args)
        {
            // The cast assumes the drop target is a widget; any other element type throws
            // InvalidCastException here.
            var target = (IWidget) args.TargetElement;

            // The insert index is computed from the element actually dropped on and the drop
            // order, before GetActualTarget may swap in a different receiving widget.
            int index = GetListInsertLocation(target, args.ActualDropOrder);
            target = GetActualTarget(args.ActualDropOrder, target);
            widget.Parent = target;

            var children = target.GetChildren();
            // Renaming happens before insertion, so the new widget's own name is not among the
            // names it must avoid.
            EnsureUniqueChildName(widget, children.Select(c => c.Name));

            children.Insert(index, widget);
            // The target is saved, and the whole new subtree is saved through SaveHierarchy.
            session.Save(target);
            session.SaveHierarchy(widget);
        }

        private void EnsureUniqueChildName(IWidget widget, IEnumerable<string> usedNames)
        {
            var uniqueName = _defaultNameService.FindUniqueName(widget.Name, usedNames);
            widget.Name = uniqueName;
        }

        /// <summary>
        /// Reports "GtfContainer", the widget type WidgetTreeBuilder creates for group layers,
        /// including the root.
        /// </summary>
        protected override string WidgetType
        {
            get { return "GtfContainer"; }
        }
    }
}
