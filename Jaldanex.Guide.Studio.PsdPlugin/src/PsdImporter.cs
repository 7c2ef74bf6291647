/*
 * Imports a PSD file into a tree of group and image layers, writing each image layer to a PNG
 * under the resource folder. Import loads the document, and BuildLayerTree walks its layer records
 * from last to first. Each record's section type picks an action: image layers are saved and
 * added, folders open a group, and dividers close one. Every action shares one ImportInfo, whose
 * GroupStack holds the group that AddLayer fills and must end holding only the root. Layers that
 * clip to nothing, or whose image fails to save, are logged and left out.
 */
namespace Jaldanex.Guide.Studio.PsdPlugin
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using Photoshop.Model;
    using PaintDotNet.Data;
    using PhotoShop.PsdFile.Compat;
    using PhotoshopFile;
    using Utilities;
    using ILayer = Photoshop.Model.ILayer;

    [Export(typeof(IPsdImporter))]
    internal class PsdImporter : IPsdImporter
    {
        private readonly IDictionary<LayerSectionType, Action<BitmapLayer, ImportInfo>> _layerActions;
        private readonly IImageWriter _imageWriter;
        private readonly IFileService _fileService;

        [ImportingConstructor]
        public PsdImporter(IImageWriter imageWriter, IFileService fileService)
        {
            _imageWriter = imageWriter;
            _fileService = fileService;
            // Maps each layer section type to its handler; both open and closed folders start a
            // group, and a section divider ends the innermost one.
            _layerActions = new Dictionary<LayerSectionType, Action<BitmapLayer, ImportInfo>>
            {
                {LayerSectionType.Layer, HandleImageLayer},
                {LayerSectionType.OpenFolder, BeginGroup},
                {LayerSectionType.ClosedFolder, BeginGroup},
                {LayerSectionType.SectionDivider, EndGroup}
            };
        }
        
        public PsdDocument Import(string psdFile, string resourceFolder, IPsdImportLogger logger)
        {            
            logger.Log(string.Format(Resources.Import_Start, psdFile));
            var document = this.LoadPsd(psdFile);

            // One ImportInfo is shared by every action of this import; DpiX and DpiY are worked
            // out once from the document's DpuX and DpuY and used for every saved image.
            var importInfo = new ImportInfo
            {
                Document = document,
                PsdFile = psdFile,
                ResourceFolder = resourceFolder,
                DpiX = document.CalculateDpi(document.DpuX),
                DpiY = document.CalculateDpi(document.DpuY),
                GroupStack = new Stack<GroupLayer>(),
                Logger = logger
            };
            // An InvalidOperationException from an unbalanced stack leaves this method without the
            // completion log entry.
            var root = BuildLayerTree(importInfo);
            var doc = new PsdDocument(document.Width, document.Height, root);
            logger.Log(Resources.Import_Complete);
            return doc;
        }

        protected virtual Document LoadPsd(string assetPath)
        {
            using (var stream = _fileService.OpenExistingFileStream(assetPath, FileAccess.Read))
            {
                return PhotoshopFileType.PsdLoad.Load(stream);
            }
        }

        private ILayer BuildLayerTree(ImportInfo info)
        {
            var rootGroup = new GroupLayer
            {
                Name = Path.GetFileNameWithoutExtension(info.PsdFile)
            };

            // The root stays at the bottom of the stack, so records outside any folder are added
            // to it.
            info.GroupStack.Push(rootGroup);
            // Walking from last to first, a folder record must come before its divider in this
            // order: BeginGroup pushes the folder and EndGroup pops it, and everything between
            // goes into that folder.
            foreach (var layer in GetLayersInReverseOrder(info.Document.Layers))
            {
                var sectionType = GetLayerSectionType(layer);
                var action = GetLayerAction(sectionType);
                action(layer, info);
            }

            // A count other than one means that folders and dividers did not pair up.
            if (info.GroupStack.Count != 1)
            {
                throw new InvalidOperationException("Unbalanced group stack");
            }

            var layers = rootGroup.Layers;
            // When the file holds just one top-level group, that group is returned in place of the
            // wrapper named after the file.
            return layers.Count == 1 && layers[0] is GroupLayer ? layers[0] : rootGroup;
        }

        private static IEnumerable<BitmapLayer> GetLayersInReverseOrder(IList<BitmapLayer> layers)
        {
            for (int i = layers.Count - 1; i >= 0; i--)
            {
                yield return layers[i];
            }
        }

        private Action<BitmapLayer, ImportInfo> GetLayerAction(LayerSectionType layerType)
        {
            Action<BitmapLayer, ImportInfo> action;
            if (!_layerActions.TryGetValue(layerType, out action))
            {
                // Section types with no entry in the map fall back to an action that does nothing,
                // so their records are skipped.
                action = (l, i) => { };
            }
            return action;
        }

        private void HandleImageLayer(BitmapLayer layer, ImportInfo info)
        {
            var imageLayer = CreateImageLayer(layer, info);
            if (imageLayer != null)
            {
                AddLayer(imageLayer, info);
            }
        }

        private void BeginGroup(BitmapLayer layer, ImportInfo info)
        {
            info.Logger.Log(string.Format(Resources.Import_Enter_Group, layer.Name));
            var groupLayer = new GroupLayer
            {
                Name = layer.Name
            };
            // The group is added to its parent before it is pushed, so it lands in the enclosing
            // group and not in itself.
            AddLayer(groupLayer, info);
            info.GroupStack.Push(groupLayer);
        }

        private void EndGroup(BitmapLayer layer, ImportInfo info)
        {
            info.GroupStack.Pop();
        }

        private static void AddLayer(ILayer layer, ImportInfo info)
        {
            var currentGroupLayer = info.GroupStack.Peek();
            // Inserting at the front undoes the reversed walk. For example, records [A, B] are
            // visited B then A, and the group ends up as [A, B], in record order.
            currentGroupLayer.Layers.Insert(0, layer);
        }
        
        private LayerSectionType GetLayerSectionType(BitmapLayer layer)
        {
            // A record without LayerSectionInfo is an image layer. SingleOrDefault throws
            // InvalidOperationException if a record carries more than one.
            var info = layer.PsdLayer.AdditionalInfo.SingleOrDefault(x => x is LayerSectionInfo);
            if (info == null)
            {
                return LayerSectionType.Layer;
            }

            var sectionInfo = (LayerSectionInfo) info;
            return sectionInfo.SectionType;
        }
        
        private ImageLayer CreateImageLayer(BitmapLayer layer, ImportInfo info)
        {
            // The layer is clipped to the document first, and the clipped rectangle becomes the
            // image layer's Bounds.
            var bounds = ClipToDocument(layer.PsdLayer.Rect.ToInt32Rect(), info.Document);
            if (bounds.IsEmpty)
            {
                info.Logger.Log(string.Format(Resources.Import_Skip_Empty_Layer, layer.Name));
                return null;
            }

            var resourcePath = GetResourcePath(layer, info);
            double dpiX = info.DpiX, dpiY = info.DpiY;
            info.Logger.Log(string.Format(Resources.Import_Save_Layer, layer.Name, resourcePath.AbsolutePath));
            // The image is saved before the layer object exists; a failed save leaves the layer
            // out of the tree, and null tells HandleImageLayer to skip it.
            if (!_imageWriter.Save(resourcePath.AbsolutePath, layer, dpiX, dpiY))
            {
                info.Logger.Log(string.Format(Resources.Import_Save_Failed, layer.Name));
                return null;
            }
            
            var imageLayer = new ImageLayer {
                Name = layer.Name,
                IsVisible = layer.Visible,
                Bounds = bounds,
                Opacity = layer.Opacity
            };
            
            // The tree keeps the path relative to the resource folder, and the absolute path is
            // used only for saving.
            imageLayer.ImagePath = resourcePath.RelativePath;
            LogImageLayerInformation(info.Logger, imageLayer);
            return imageLayer;
        }
        
        private static Int32Rect ClipToDocument(Int32Rect rect, Document document)
        {
            // For example, a rect with X -10 and Width 30 in a document 100 wide gives left 0 and
            // right 20, so width 20. A rect at X 120 gives left 120 and right 100, so the result
            // is Int32Rect.Empty.
            int left = Math.Max(rect.X, 0);
            int top = Math.Max(rect.Y, 0);
            int right = Math.Min(rect.X + rect.Width, document.Width);
            int bottom = Math.Min(rect.Y + rect.Height, document.Height);
            return right > left && bottom > top
                ? new Int32Rect(left, top, right - left, bottom - top)
                : Int32Rect.Empty;
        }

        private void LogImageLayerInformation(IPsdImportLogger logger, ImageLayer imageLayer)
        {
            var bounds = imageLayer.Bounds;
            LogProperty(logger, "X", bounds.X);
            LogProperty(logger, "Y", bounds.Y);
            LogProperty(logger, "Width", bounds.Width);
            LogProperty(logger, "Height", bounds.Height);
        }

        private void LogProperty(IPsdImportLogger logger, string name, object property)
        {
            logger.Log(string.Format("{0}: {1}", name, property));
        }

        struct ResourcePath
        {
            public string RelativePath { get; private set; }

            public string AbsolutePath { get; private set; }

            public ResourcePath(string relative, string absolute) : this()
            {
                RelativePath = relative;
                AbsolutePath = absolute;
            }
        }

        private static ResourcePath GetResourcePath(BitmapLayer layer, ImportInfo info)
        {
            var docName = Path.GetFileNameWithoutExtension(info.PsdFile);
            // For example, file "menu.psd", layer "Button" and resource folder "out" give relative
            // "menu\Button.png" and absolute "out\menu\Button.png". Layers whose names match after
            // replacement get the same path.
            var layerName = FilenameUtils.ReplaceInvalidChars(layer.Name, "_");
            var relativePath = Path.Combine(docName, layerName + ".png");
            var absolutePath = Path.Combine(info.ResourceFolder, relativePath);
            return new ResourcePath(relativePath, absolutePath);
        }

        class ImportInfo
        {
            public string PsdFile { get; set; }

            public double DpiX { get; set; }

            public double DpiY { get; set; }

            public Stack<GroupLayer> GroupStack { get; set; }

            public string ResourceFolder { get; set; }

            public Document Document { get; set; }

            public IPsdImportLogger Logger { get; set; }
        }
    }
}
