// Stand-in for the Studio editor (host program, not in this repository): model parts carried by drag and
// drop, and the controller that starts a drag.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Tools
{
    /// <summary>The data of a drag; what it holds is let go when the drag ends.</summary>
    public class DisposableDataObject : IDataObject, IDisposable
    {
        private readonly DataObject _data = new DataObject();

        public void Dispose()
        {
            SetData(typeof(ModelPartList), new ModelPartList());
        }

        public object GetData(string format) => _data.GetData(format);

        public object GetData(Type format) => _data.GetData(format);

        public object GetData(string format, bool autoConvert) => _data.GetData(format, autoConvert);

        public bool GetDataPresent(string format) => _data.GetDataPresent(format);

        public bool GetDataPresent(Type format) => _data.GetDataPresent(format);

        public bool GetDataPresent(string format, bool autoConvert) => _data.GetDataPresent(format, autoConvert);

        public string[] GetFormats() => _data.GetFormats();

        public string[] GetFormats(bool autoConvert) => _data.GetFormats(autoConvert);

        public void SetData(object data) => _data.SetData(data);

        public void SetData(string format, object data) => _data.SetData(format, data);

        public void SetData(Type format, object data) => _data.SetData(format, data);

        public void SetData(string format, object data, bool autoConvert) => _data.SetData(format, data, autoConvert);
    }

    /// <summary>The model parts a drag carries.</summary>
    public class ModelPartList : List<IModelPart>
    {
    }

    public static class ModelPartDataExtensions
    {
        public static void SetModelParts(this IDataObject data, IEnumerable<IModelPart> parts)
        {
            var list = new ModelPartList();
            list.AddRange(parts);
            data.SetData(typeof(ModelPartList), list);
        }
    }

    public interface IDragDropController
    {
        DragDropEffects DoDragDrop(DependencyObject source, IDataObject data, DragDropEffects allowedEffects = DragDropEffects.Move);
    }

    [Export(typeof(IDragDropController))]
    public class DragDropController : IDragDropController
    {
        public DragDropEffects DoDragDrop(DependencyObject source, IDataObject data, DragDropEffects allowedEffects = DragDropEffects.Move)
        {
            try
            {
                return DragDrop.DoDragDrop(source, data, allowedEffects);
            }
            finally
            {
                (data as IDisposable)?.Dispose();
            }
        }
    }
}
