/*
 * Converts a parsed PSD document into a widget tree. CreateWidgets checks its arguments and walks
 * the layers from the root with a private Visitor. Group layers become GtfContainer widgets, image
 * layers become GtfImage widgets pointing at files under the asset subfolder, and text layers
 * become GtfLabel widgets with font size, colors, optional stroke, rotation and text. Each group
 * builds its children first, then computes its own bounds from theirs and rewrites each child's x
 * and y relative to its own origin. The root spans the whole document at (0,0), so its direct
 * children keep document coordinates. Properties are set by name and skipped when the widget type
 * lacks them.
 */
using System;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.DefaultName;
using Jaldanex.Guide.Studio.Model.Elements.Resources;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.TargetTypes;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    [Export(typeof(IWidgetTreeBuilder))]
    internal class WidgetTreeBuilder : IWidgetTreeBuilder
    {
        private readonly IDefaultNameService _defaultNameService;
        private readonly IWidgetHelper _widgetHelper;

        [ImportingConstructor]
        public WidgetTreeBuilder(IDefaultNameService defaultNameService)
        {
            _defaultNameService = defaultNameService;
            // The helper is created here rather than imported, and this one instance is shared by
            // every Visitor this builder creates.
            _widgetHelper = new WidgetHelper();
        }

        public IWidget CreateWidgets(IProjectContext projectContext, PsdDocument document, string assetSubfolder)
        {
            Precondition.IsNotNull(projectContext, nameof(projectContext));
            Precondition.IsNotNull(document, nameof(document));
            Precondition.IsNotNull(assetSubfolder, nameof(assetSubfolder));

            var root = document.Root;
            var visitor = new Visitor(projectContext, _widgetHelper, _defaultNameService, document, assetSubfolder);
            var result = root.Accept(visitor);
            return result;
        }

        /// <summary>
        /// Holds the context for a single CreateWidgets call. It returns one widget per visited
        /// layer and recurses into groups through Accept.
        /// </summary>
        private class Visitor : ILayerVisitor<IWidget>
        {
            private readonly IProjectContext _projectContext;
            private readonly IWidgetHelper _widgetHelper;
            private readonly IDefaultNameService _defaultNameService;
            private readonly PsdDocument _document;
            private readonly string _assetSubfolder;

            public Visitor(IProjectContext projectContext, IWidgetHelper widgetHelper, IDefaultNameService defaultNameService,
                PsdDocument document, string assetSubfolder)
            {
                _projectContext = projectContext;
                _widgetHelper = widgetHelper;
                _defaultNameService = defaultNameService;
                _document = document;
                _assetSubfolder = assetSubfolder;
            }

            public IWidget Visit(GroupLayer layer)
            {
                var container = CreateContainer(layer);

                // Children must be built first, because a group's bounds are the union of its
                // child layers' bounds, and a nested group's Bounds are only recomputed when it is
                // visited. Child positions can then be made relative only once the group's own
                // bounds are final.
                CreateChildren(layer, container);
                UpdateGroupLayerBounds(layer, container);
                AdjustChildPositions(layer, container);

                return container;
            }

            public IWidget Visit(ImageLayer imageLayer)
            {
                var bounds = imageLayer.Bounds;
                // If ImagePath is already absolute, Path.Combine returns it unchanged and ignores
                // the subfolder.
                var imageFile = Path.Combine(_assetSubfolder, imageLayer.ImagePath);

                var image = _widgetHelper.CreateWidget(_projectContext, "GtfImage");
                // The Image resource gets the widget as its Parent before it is assigned to the
                // widget's image property.
                var imageResource = new Image() { File = imageFile, Parent = image };
                image.Name = imageLayer.Name;
                SetVisibility(image, imageLayer);
                // These x and y values are document-absolute; the parent group's
                // AdjustChildPositions later overwrites them with offsets.
                SetBounds(image, bounds);
                SetImage(image, imageResource);
                return image;
            }

            public IWidget Visit(TextLayer textLayer)
            {
                var r = textLayer.Bounds;

                var label = _widgetHelper.CreateWidget(_projectContext, "GtfLabel");
                label.Name = textLayer.Name;

                SetRotation(label, textLayer.Rotation);
                SetFontSize(label, textLayer.FontSize);
                SetFontColors(label, textLayer);
                SetVisibility(label, textLayer);
                SetBounds(label, r);
                SetText(label, textLayer.Text);

                return label;
            }

            private void SetRotation(IBaseWidget labelWidget, double textLayerRotation)
            {
                // Rotations under 0.001 in magnitude count as zero, so no Rotation feature is
                // added for them.
                if (IsNotRotated(textLayerRotation))
                {
                    return;
                }
                EnableWidgetFeature(labelWidget, "Rotation");
                var rotationFeature = GetRotationFeature(labelWidget);
                // If the Rotation type is unknown or the widget has no such feature, the rotation
                // is dropped silently.
                if (rotationFeature == null)
                {
                    return;
                }
                // The angle is negated and narrowed to float: a layer rotation of 15 becomes a
                // rotationAngleZ of -15.
                var angle = new FloatModelValue((float)-textLayerRotation);
                SetFeatureProperty(rotationFeature, "rotationAngleZ", angle);
            }

            private void SetFontColors(IBaseWidget widget, TextLayer layer)
            {
                SetFillColor(widget, layer.FillColor);
                // This must follow SetFillColor, because it reads back the textColor just written
                // and scales that color's alpha.
                ChangeOpacityForFillColor(widget, layer.Opacity);
                if (layer.HasStrokeColor)
                {
                    SetStrokeColor(widget, layer.StrokeColor);
                }
            }

            private void ChangeOpacityForFillColor(IBaseWidget widget, byte opacity)
            {
                var color = GetPropertyValue(widget, "textColor") as ColorModelValue;

                var newColor = CreateColorWithChangedOpacity(opacity, color);
                SetPropertyValue(widget, "textColor", newColor);
            }

            private static ColorModelValue CreateColorWithChangedOpacity(byte opacity, ColorModelValue colorModelValue)
            {
                var c = colorModelValue.Value;
                c.A = ChangeByOpacity(c.A, opacity);
                return new ColorModelValue(c);
            }

            private static byte ChangeByOpacity(byte colorValue, byte opacity)
            {
                // Alpha is scaled by opacity/255 and truncated. Alpha 255 with opacity 128 gives
                // 128; alpha 200 with opacity 128 gives 100 (from 100.39).
                return (byte) (colorValue * opacity/255.0);
            }

            private void SetStrokeColor(IBaseWidget widget, int color)
            {
                // The Stroke feature is added before it is looked up; if its type is unknown or
                // the lookup finds nothing, the stroke color is skipped.
                EnableStrokeFeature(widget);
                var strokeFeature = GetStrokeFeature(widget);
                if (strokeFeature == null)
                {
                    return;
                }
                var strokeColor = ColorModelValue.FromRgba(color);
                SetFeatureProperty(strokeFeature, "strokeColor", strokeColor);
            }

            private void EnableStrokeFeature(IBaseWidget labelWidget)
            {
                EnableWidgetFeature(labelWidget, "Stroke");
            }

            private IFeature GetStrokeFeature(IBaseWidget labelWidget)
            {
                return GetFeature(labelWidget, "Stroke");
            }

            private IFeature GetFeature(IBaseWidget labelWidget, string featureName)
            {
                var strokeFeatureType = GetFeatureType(featureName);
                if (strokeFeatureType == null)
                {
                    return null;
                }

                var strokeFeature = _widgetHelper.GetFeature(labelWidget, strokeFeatureType);
                return strokeFeature;
            }

            private void SetFillColor(IPropertyContainer widget, int fillColor)
            {
                SetPropertyValue(widget, "textColor", ColorModelValue.FromRgba(fillColor));
            }

            private void SetFontSize(IPropertyContainer widget, float size)
            {
                // The size is applied only when "font" holds an element value whose element is a
                // Font. It changes that Font in place and truncates the size, so 11.8 becomes 11.
                if (GetPropertyValue(widget, "font") is ElementModelValue fontElementModelValue && 
                    fontElementModelValue.Element is Font font)
                {
                    font.Size = (int)size;
                }
            }

            private bool IsNotRotated(double rotation)
            {
                return Math.Abs(rotation) < 0.001;
            }

            private void EnableWidgetFeature(IBaseWidget labelWidget, string featureName)
            {
                var featureType = GetFeatureType(featureName);
                // Feature names unknown to the type manager are skipped without error.
                if (featureType == null)
                {
                    return;
                }

                _widgetHelper.AddFeature(_projectContext, labelWidget, featureType);
            }

            private IWidgetFeature GetFeatureType(string featureName)
            {
                // A type found under this name that is not an IWidgetFeature also yields null.
                return _projectContext.TypeManager.FindType(featureName) as IWidgetFeature;
            }

            private IFeature GetRotationFeature(IBaseWidget labelWidget)
            {
                return GetFeature(labelWidget, "Rotation");
            }

            private static void SetFeatureProperty(IFeature feature, string propertyName, ModelValue modelValue)
            {
                var strokeColorProperty = feature.FindPropertyByName(propertyName);
                feature.SetPropertyValue(strokeColorProperty, modelValue);
            }

            private IBaseWidget CreateContainer(GroupLayer layer)
            {
                var layerName = layer.Name;
                // The name is the text after the first colon, trimmed: a layer named "Menu: Header
                // " gives "Header". With no colon, IndexOf returns -1, so i is 0 and the whole
                // name is kept, trimmed.
                var i = layerName.IndexOf(":", StringComparison.Ordinal) + 1;
                var typeName = layerName.Substring(i).Trim();

                var widget = _widgetHelper.CreateWidget(_projectContext, "GtfContainer");
                widget.Name = typeName;
                SetVisibility(widget, layer);
                return widget;
            }

            private void CreateChildren(GroupLayer groupLayer, IBaseWidget container)
            {
                var children = container.Children;
                // The used-name list is local to this group, so names are unique only among
                // siblings. Each child is fully built, including its own subtree, before it is
                // renamed, and each accepted name is recorded so later siblings avoid it.
                var usedNames = new List<string>();
                foreach (var child in groupLayer.Layers)
                {
                    var widget = child.Accept(this);
                    EnsureUniqueChildName(widget, usedNames);
                    children.Add(widget);
                    widget.Parent = container;
                }
            }

            private void SetVisibility(IWidget child, ILayer layer)
            {
                SetPropertyValue(child, "visible", BoolModelValue.FromBool(layer.Visible));
            }

            private void EnsureUniqueChildName(IWidget widget, IList<string> usedNames)
            {
                var uniqueName = _defaultNameService.FindUniqueName(widget.Name, usedNames);
                widget.Name = uniqueName;
                usedNames.Add(uniqueName);
            }

            private void UpdateGroupLayerBounds(GroupLayer layer, IWidget container)
            {
                // The computed bounds are written back onto the layer in the document. This lets
                // the parent group's CalculateLayerBounds and AdjustChildPositions see a nested
                // group's size.
                layer.Bounds = CalculateLayerBounds(layer);
                SetBounds(container, layer.Bounds);
            }

            private void AdjustChildPositions(GroupLayer layer, IBaseWidget container)
            {
                // Zip pairs layers and widgets by position, relying on CreateChildren having
                // appended one widget per layer in layer order. A group at (100, 50) with a child
                // at (130, 70) places the child at (30, 20).
                foreach (var pair in layer.Layers.Zip(container.Children, Tuple.Create))
                {
                    var childLayer = pair.Item1;
                    var childWidget = pair.Item2;
                    SetPosition(childWidget, childLayer.Bounds.X - layer.Bounds.X, childLayer.Bounds.Y - layer.Bounds.Y);
                }
            }

            private Int32Rect CalculateLayerBounds(GroupLayer layer)
            {
                // The root always spans the full document from (0,0), whatever area its layers
                // cover.
                if (layer == _document.Root)
                {
                    return new Int32Rect(0, 0, _document.Width, _document.Height);
                }
                var layers = layer.Layers;
                if (layers.Count == 0)
                {
                    return new Int32Rect(0, 0, 0, 0);
                }
                // Children with both width and height zero are left out of the union; one with
                // only one zero dimension still counts. If every child is left out, DefaultIfEmpty
                // supplies a default Int32Rect, so the result is the empty rectangle at (0,0).
                return layer.Layers.Select(l => l.Bounds).Where(b => b.Width != 0 || b.Height != 0).DefaultIfEmpty().Aggregate(Union);
            }

            private static Int32Rect Union(Int32Rect a, Int32Rect b)
            {
                // Union takes the smallest enclosing rectangle: (0,0,10,10) and (5,20,10,5) give
                // right edge max(10,15)=15 and bottom max(10,25)=25, so the result is (0,0,15,25).
                var x = Math.Min(a.X, b.X);
                var y = Math.Min(a.Y, b.Y);
                var xm = Math.Max(a.X + a.Width, b.X + b.Width);
                var ym = Math.Max(a.Y + a.Height, b.Y + b.Height);
                return new Int32Rect(x, y, xm - x, ym - y);
            }

            /// <summary>
            /// Sets only x and y, leaving the width and height that SetBounds already wrote.
            /// </summary>
            private void SetPosition(IWidget widget, int x, int y)
            {
                SetPropertyValue(widget, "x", new IntModelValue(x));
                SetPropertyValue(widget, "y", new IntModelValue(y));
            }

            private void SetBounds(IWidget widget, Int32Rect bounds)
            {
                SetPropertyValue(widget, "x", new IntModelValue(bounds.X));
                SetPropertyValue(widget, "y", new IntModelValue(bounds.Y));
                SetPropertyValue(widget, "width", new IntModelValue(bounds.Width));
                SetPropertyValue(widget, "height", new IntModelValue(bounds.Height));
            }

            private void SetImage(IWidget widget, IImage resource)
            {
                SetPropertyValue(widget, "image", new ElementModelValue(resource));
            }

            private void SetText(IWidget widget, string resource)
            {
                SetPropertyValue(widget, "text", new StringModelValue(resource));
            }

            private void SetPropertyValue(IPropertyContainer propertyContainer, string propertyName, ModelValue value)
            {
                // Unknown property names are ignored, so a widget type without, for example,
                // "visible" keeps its default value.
                var property = propertyContainer.FindPropertyByName(propertyName);
                if (property != null)
                {
                    propertyContainer.SetPropertyValue(property, value);
                }
            }

            private ModelValue GetPropertyValue(IPropertyContainer propertyContainer, string propertyName)
            {
                var property = propertyContainer.FindPropertyByName(propertyName);
                // Returns null when the property is missing, so callers must type-check the
                // result, as SetFontSize does with its pattern match.
                return property != null ? propertyContainer.GetPropertyValue(property) : null;
            }
        }
    }
}
