// Stand-in for the Studio editor (host program, not in this repository): widgets and views, whose
// properties hold values or links to datapool items.
using System.Collections.Generic;
using System.Linq;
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

    /// <summary>A widget, or a view when its type is "view"; its widgets are its children.</summary>
    public class WidgetElement : ModelElement, IPropertyContainer
    {
        public WidgetElement(string name, string typeName) : base(null, name, typeName)
        {
        }

        public IDictionary<IWidgetPropertyHandle, ModelValue> Properties { get; } = new Dictionary<IWidgetPropertyHandle, ModelValue>();

        public IEnumerable<IWidgetPropertyHandle> GetProperties()
        {
            return Properties.Keys;
        }

        public bool IsDatapoolLink(IWidgetPropertyHandle property)
        {
            return GetPropertyValue(property) is DatapoolLinkModelValueBase;
        }

        public ModelValue GetPropertyValue(IWidgetPropertyHandle property)
        {
            return Properties[property];
        }

        public IWidgetPropertyHandle FindPropertyByName(string name)
        {
            return Properties.Keys.FirstOrDefault(property => property.Name == name);
        }

        public void SetPropertyValue(IWidgetPropertyHandle property, ModelValue value)
        {
            Properties[property] = value;
        }
    }
}
