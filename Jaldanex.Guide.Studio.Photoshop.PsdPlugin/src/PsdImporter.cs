/*
 * Turns a .psd file into a PsdDocument: a tree of group, image and text layers, with each image
 * layer's pixels written as a PNG under the resource folder. Import parses the file once through
 * the injected IPsdReader, then walks its layers from top to bottom and hands each one to a
 * handler chosen by its LayerType. The handlers share one ImportInfo per call, whose GroupStack
 * holds the group that new layers go into; folder records push a group and divider records pop it.
 * Each image layer reopens the .psd file to decode its pixels, and the steps are reported to the
 * caller's logger.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Jaldanex.Guide.Studio.Photoshop.Utils;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Photoshop.PsdPlugin
{
    [Export(typeof(IPsdImporter))]
    internal class PsdImporter : IPsdImporter
    {
        private const string CREATING_NEW_GROUP_LOG_MESSAGE = "Creating new group '{0}'.";
        private const string FAILED_TO_SAVE_LAYER_LOG_MESSAGE = "Failed to save layer '{0}'.";
        private const string SAVING_LAYER_TO_FILE_LOG_MESSAGE = "Saving layer '{0}' to file '{1}'.";
        private const string IMPORTING_PSD_FILE_LOG_MESSAGE = "Importing .psd file '{0}'.";
        private const string IMPORT_FILE_COMPLETED_LOG_MESSAGE = "Import of the .psd file completed.";
        private const string IMPORTING_TEXT_FROM_LAYER_LOG_MESSAGE = "Importing text information from layer '{0}'.";

        /// <summary>
        /// Maps layer types to handlers; types not in the table are skipped by GetLayerAction. Open
        /// and closed folders both start a group, and a divider ends the group begun last.
        /// </summary>
        private readonly IDictionary<LayerType, Action<PsdLayer, ImportInfo>> _layerActions;

        private readonly IImageWriter _imageWriter;
        private readonly IFileService _fileService;
        private readonly IPsdReader _psdReader;

        [ImportingConstructor]
        public PsdImporter(IImageWriter imageWriter, IFileService fileService, IPsdReader psdReader)
        {
            _fileService = fileService;
            _psdReader = psdReader;

            _imageWriter = imageWriter;
            _layerActions = new Dictionary<LayerType, Action<PsdLayer, ImportInfo>>
            {
                [LayerType.ImageLayer] = HandelImageLayer,
                [LayerType.OpenFolder] = BeginGroup,
                [LayerType.ClosedFolder] = BeginGroup,
                [LayerType.Divider] = EndGroup,
                [LayerType.TextLayer] = HandelTextLayer
            };
        }

        public PsdDocument Import(string psdFile, string resourceFolder, IPsdImportLogger logger)
        {
            logger.Log(string.Format(IMPORTING_PSD_FILE_LOG_MESSAGE, psdFile));

            var psd = LoadPsd(psdFile, logger);

            var info = new ImportInfo
            {
                Document = psd,
                PsdFile = psdFile,
                ResourceFolder = resourceFolder,
                DpiX = 0,
                DpiY = 0,
                GroupStack = new Stack<GroupLayer>(),
                Logger = logger
            };

            var tree = BuildLayerTree(info);
            var document = new PsdDocument(psd.Width, psd.Height, tree);

            logger.Log(IMPORT_FILE_COMPLETED_LOG_MESSAGE);

            return document;
        }

        /// <summary>
        /// Opens the file for reading with no sharing and closes it once the reader returns;
        /// virtual, so a subclass can supply the PsdFile another way.
        /// </summary>
        protected virtual PsdFile LoadPsd(string assetPath, IPsdImportLogger importLogger)
        {
            using (Stream stream = _fileService.OpenExistingFileStream(assetPath, FileAccess.Read, FileShare.None))
            {
                return _psdReader.Read(stream, importLogger);
            }
        }

        /// <summary>
        /// Visits the layers top first, so the handlers need a folder record to come before its
        /// members and its divider after them. Example: a folder G, a layer A and a divider visited
        /// in that order push G, add A to G, then pop G.
        /// </summary>
        private ILayer BuildLayerTree(ImportInfo info)
        {
            var rootGroup = new GroupLayer
            {
                Name = Path.GetFileNameWithoutExtension(info.PsdFile),
            };

            info.GroupStack.Push(rootGroup);

            foreach (var layer in GetLayersInReverseOrder(info.Document.Layers))
            {
                Action<PsdLayer, ImportInfo> action = GetLayerAction(layer.LayerType);
                action(layer, info);
            }

            // Only the root may remain: more entries mean a folder had no divider, and none means
            // a divider popped the root itself.
            if (info.GroupStack.Count != 1)
            {
                throw new InvalidOperationException("Unbalanced group stack");
            }

            IList<ILayer> rootLayers = rootGroup.Layers;

            // If all layers sit in one top-level group, that group is returned instead of a root
            // named after the file; an empty file returns the empty root.
            bool hasOneSubGroup = (rootLayers.Count == 1) && (rootLayers[0] is GroupLayer);

            return hasOneSubGroup ? rootLayers[0] : (ILayer)rootGroup;
        }

        /// <summary>
        /// Unknown layer types get a no-op, so they are left out rather than stopping the import.
        /// </summary>
        private Action<PsdLayer, ImportInfo> GetLayerAction(LayerType layerType)
        {
            Action<PsdLayer, ImportInfo> action;
            if (!_layerActions.TryGetValue(layerType, out action))
            {
                action = (l, i) => { };
            }

            return action;
        }

        /// <summary>
        /// Yields the list from last to first without copying it; PsdFile keeps the bottom layer
        /// first, so the top layer comes first here.
        /// </summary>
        private static IEnumerable<PsdLayer> GetLayersInReverseOrder(IList<PsdLayer> layers)
        {
            int index = layers.Count - 1;
            while (index >= 0)
            {
                yield return layers[index];
                index = index - 1;
            }
        }

        private void EndGroup(PsdLayer layer, ImportInfo info)
        {
            info.GroupStack.Pop();
        }

        /// <summary>
        /// The group is added to its parent before being pushed, so it is a member of the parent
        /// and also receives the layers that follow until its divider.
        /// </summary>
        private void BeginGroup(PsdLayer layer, ImportInfo info)
        {
            info.Logger.Log(string.Format(CREATING_NEW_GROUP_LOG_MESSAGE, layer.Name));
            var group = new GroupLayer { Name = layer.Name, Visible = layer.IsVisible };
            AddLayer(group, info);
            info.GroupStack.Push(group);
        }

        /// <summary>
        /// CreateImageLayer returns null when the PNG could not be written; that layer is then left
        /// out of the tree, with only a log entry.
        /// </summary>
        private void HandelImageLayer(PsdLayer layer, ImportInfo info)
        {
            var imageLayer = CreateImageLayer(layer, info);

            if (imageLayer != null)
            {
                AddLayer(imageLayer, info);
            }
        }

        private void HandelTextLayer(PsdLayer layer, ImportInfo info)
        {
            TextLayer textLayer = CreateTextLayer(layer, info);
            AddLayer(textLayer, info);
        }

        /// <summary>
        /// Font size and rotation are derived from the layer's transformation, since the stored
        /// font size is the size before scaling.
        /// </summary>
        private TextLayer CreateTextLayer(PsdLayer layer, ImportInfo info)
        {
            Transformation transformation = layer.Transformation;
            double angle = GetRotationAngle(transformation);
            float fontSize = GetFontSize(transformation, layer);

            var rect = layer.Rectangle;
            var textLayer = new TextLayer
            {
                Name = layer.Name,
                Bounds = new Int32Rect(rect.X, rect.Y, rect.Width, rect.Height),
                Text = layer.Text,
                Visible = layer.IsVisible,
                Rotation = angle,
                FillColor = layer.FillColor,
                HasStrokeColor = layer.HasStrokeColor,
                StrokeColor = layer.StrokeColor,
                FontSize = fontSize,
                FontFamily = layer.FontFamily,
                Opacity = layer.Opacity,
            };

            LogTextLayerInformation(info.Logger, layer, textLayer);
            return textLayer;
        }

        /// <summary>
        /// Logs the bounds and visibility, the first 40 characters of the text, the font and both
        /// the stored and the scaled font size.
        /// </summary>
        private void LogTextLayerInformation(IPsdImportLogger logger, PsdLayer psdLayer, TextLayer textLayer)
        {
            logger.Log(string.Format(IMPORTING_TEXT_FROM_LAYER_LOG_MESSAGE, psdLayer.Name));
            LogCommon(logger, textLayer);

            LogProperty(logger, "Text", psdLayer.Text.Truncate(40));
            LogProperty(logger, "Font", psdLayer.FontFamily);
            LogProperty(logger, "Original FontSize", psdLayer.FontSize);
            LogProperty(logger, "Adapted FontSize", textLayer.FontSize);
            LogProperty(logger, "Color", GetColorNameFrom(psdLayer.FillColor));
        }

        /// <summary>
        /// Splits the fill colour into its four bytes in BitConverter order and builds a WPF Color
        /// with bytes 0, 3, 2 and 1 as alpha, red, green and blue; its string form is what gets
        /// logged.
        /// </summary>
        private string GetColorNameFrom(int psdLayerFillColor)
        {
            var colorInARGB = BitConverter.GetBytes(psdLayerFillColor);
            var a = colorInARGB[0];
            var r = colorInARGB[1];
            var g = colorInARGB[2];
            var b = colorInARGB[3];
            return System.Windows.Media.Color.FromArgb(a, b, g, r).ToString();
        }

        private void LogCommon(IPsdImportLogger logger, ILayer textLayer)
        {
            var bounds = textLayer.Bounds;

            LogProperty(logger, "X", bounds.X);
            LogProperty(logger, "Y", bounds.Y);
            LogProperty(logger, "Width", bounds.Width);
            LogProperty(logger, "Height", bounds.Height);
            LogProperty(logger, "Visibility", textLayer.Visible);
        }

        private static float GetFontSize(Transformation transformation, PsdLayer layer)
        {
            float scalingFactor = GetScalingFactor(transformation);
            return layer.FontSize * scalingFactor;
        }

        /// <summary>
        /// Takes the geometric mean of the lengths of the column vectors (Xx, Yx) and (Xy, Yy).
        /// Example: a uniform scale by 2 (Xx = Yy = 2, others 0) gives lengths 2 and 2 and a factor
        /// of 2, so 12 points become 24; a pure rotation keeps the size.
        /// </summary>
        private static float GetScalingFactor(Transformation transformation)
        {
            double hypotenuseOne = GetHypotenuseLength(transformation.Xx, transformation.Yx);
            double hypotenuseTwo = GetHypotenuseLength(transformation.Xy, transformation.Yy);
            var factor = (float)Math.Sqrt(hypotenuseOne * hypotenuseTwo);
            return factor;
        }

        private static double GetHypotenuseLength(double legOne, double legTwo)
        {
            return Math.Sqrt(legOne * legOne + legTwo * legTwo);
        }

        /// <summary>
        /// Converts atan2(Xy, Xx) to degrees, from -180 to 180. Example: Xx = 0 and Xy = 1 give 90;
        /// an identity transformation gives 0.
        /// </summary>
        private static double GetRotationAngle(Transformation transformation)
        {
            var radians = Math.Atan2(transformation.Xy, transformation.Xx);
            const double toDegrees = 180 / Math.PI;
            var angle = toDegrees * radians;
            return angle;
        }

        /// <summary>
        /// Picks the PNG path first, reopens the .psd file to decode the pixels with the document's
        /// colour mode and depth, writes them, and builds the layer only if the write succeeded;
        /// ImagePath is relative to the resource folder.
        /// </summary>
        private ILayer CreateImageLayer(PsdLayer layer, ImportInfo info)
        {
            ResourcePath path = GetResourcePath(layer, info);
            BitmapSource image;
            using (Stream stream = _fileService.OpenExistingFileStream(info.PsdFile, FileAccess.Read,
                FileShare.None))
            {
                PsdFile file = info.Document;
                image = _psdReader.ReadLayerImage(layer, stream, file.ColorMode, file.Depth);
            }

            info.Logger.Log(string.Format(SAVING_LAYER_TO_FILE_LOG_MESSAGE, layer.Name, path.RelativePath));
            var isSaved = _imageWriter.Save(path.AbsolutePath, image);
            if (!isSaved)
            {
                info.Logger.Log(string.Format(FAILED_TO_SAVE_LAYER_LOG_MESSAGE, layer.Name));
                return null;
            }

            var rect = layer.Rectangle;
            var layerRectangle = new Int32Rect(rect.X, rect.Y, rect.Width, rect.Height);
            var imageLayer = new ImageLayer
            {
                Name = layer.Name,
                ImagePath = path.RelativePath,
                Bounds = layerRectangle,
                Visible = layer.IsVisible,
            };

            LogImageLayerInformation(info.Logger, imageLayer);
            return imageLayer;
        }

        private void LogImageLayerInformation(IPsdImportLogger logger, ImageLayer imageLayer)
        {
            LogCommon(logger, imageLayer);
        }

        private void LogProperty(IPsdImportLogger logger, string name, object property)
        {
            logger.Log($"{name}: {property}");
        }

        /// <summary>
        /// Inserts at the front because layers arrive top first: members visited as B then A leave
        /// the group's list as [A, B], bottom first like the file.
        /// </summary>
        private static void AddLayer(ILayer layer, ImportInfo info)
        {
            GroupLayer currentGroup = info.GroupStack.Peek();
            currentGroup.Layers.Insert(0, layer);
        }

        /// <summary>
        /// The .psd file's name without extension is both the subfolder and the start of the
        /// relative path. Example: Menu.psd and a layer Logo give Menu\Logo.png, combined with
        /// ResourceFolder for the absolute path. GetFileNameWithoutExtension returns null only for
        /// a null path, and then both paths are null.
        /// </summary>
        private ResourcePath GetResourcePath(PsdLayer layer, ImportInfo info)
        {
            var folder = Path.GetFileNameWithoutExtension(info.PsdFile);

            if (folder == null)
            {
                return new ResourcePath();
            }

            var name = GetUniqueFileName(layer, info, folder);
            var relativePath = Path.Combine(folder, name + ".png");
            var absolutePath = Path.Combine(info.ResourceFolder, relativePath);

            return new ResourcePath(relativePath, absolutePath);
        }

        /// <summary>
        /// Compares the name, made fit for a file name, with the base names already in the target
        /// folder, ignoring case, and appends _1, _2 and so on. Example: if Logo.png exists, the
        /// next layer named Logo becomes Logo_1.png.
        /// </summary>
        private string GetUniqueFileName(PsdLayer layer, ImportInfo info, string folderName)
        {
            var filename = FilenameUtils.ReplaceInvalidChars(layer.Name, "_");
            IEnumerable<string> existingFiles = GetFilesInFolder(info, folderName);
            return UniqueNameUtils.FindUniqueName(filename, existingFiles);
        }

        /// <summary>
        /// Lists only the folder's top level and drops extensions, so a file of any type with the
        /// same base name counts as taken.
        /// </summary>
        private IEnumerable<string> GetFilesInFolder(ImportInfo info, string folderName)
        {
            var folder = Path.Combine(info.ResourceFolder, folderName);
            return _fileService.EnumerateFiles(folder, "*.*", SearchOption.TopDirectoryOnly).Select(Path.GetFileNameWithoutExtension);
        }

        private struct ResourcePath
        {
            public string RelativePath { get; private set; }
            public string AbsolutePath { get; private set; }

            public ResourcePath(string relative, string absolute) : this()
            {
                RelativePath = relative;
                AbsolutePath = absolute;
            }
        }

        /// <summary>
        /// Per-import state passed to every handler; the top of GroupStack is the group new layers
        /// are added to.
        /// </summary>
        private class ImportInfo
        {
            public string PsdFile { get; set; }
            public double DpiX { get; set; }
            public double DpiY { get; set; }
            public Stack<GroupLayer> GroupStack { get; set; }
            public string ResourceFolder { get; set; }
            public PsdFile Document { get; set; }
            public IPsdImportLogger Logger { get; set; }
        }
    }
}
