/*
 * Defines the layer contract and two visitors, one returning nothing and one returning a value for
 * each layer type.
 */
using System.Windows;

namespace Jaldanex.Guide.Studio.Photoshop.Model
{
    public interface ILayer
    {
        string Name { get; set; }
        Int32Rect Bounds { get; set; }
        void Accept(ILayerVisitor visitor);
        TResult Accept<TResult>(ILayerVisitor<TResult> visitor);
    }

    public interface ILayerVisitor
    {
        void Visit(GroupLayer layer);
        void Visit(ImageLayer layer);
    }

    /// <summary>
    /// Because the result is covariant, a visitor producing a derived type can be used where one
    /// producing its base type is expected.
    /// </summary>
    public interface ILayerVisitor<out TResult>
    {
        TResult Visit(GroupLayer layer);
        TResult Visit(ImageLayer layer);
    }
}
