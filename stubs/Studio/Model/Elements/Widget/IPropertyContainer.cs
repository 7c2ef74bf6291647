// Stand-in for the Studio editor (host program, not in this repository): the properties of widgets and
// views, which hold values or links to datapool items.
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Model.Elements.Value;

namespace Jaldanex.Guide.Studio.Model.Elements.Widget
{
    public interface IWidgetPropertyHandle : IModelPart
    {
        string Name { get; }
    }

    public interface IPropertyContainer : IModelElement
    {
        IEnumerable<IWidgetPropertyHandle> GetProperties();

        bool IsDatapoolLink(IWidgetPropertyHandle property);

        ModelValue GetPropertyValue(IWidgetPropertyHandle property);

        /// <summary>The property of that name, or null.</summary>
        IWidgetPropertyHandle FindPropertyByName(string name);

        void SetPropertyValue(IWidgetPropertyHandle property, ModelValue value);
    }

    public class WidgetPropertyHandle : IWidgetPropertyHandle
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public WidgetPropertyHandle(string name, IModelElement parent = null)
        {
            Name = name;
            Parent = parent;
        }

        public string Name { get; }

        /// <summary>The widget that has the property.</summary>
        public IModelElement Parent { get; }
    }
}
