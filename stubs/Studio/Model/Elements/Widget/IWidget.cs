// Stand-in for the Studio editor (host program, not in this repository): widgets with children and
// features (e.g. Rotation, Stroke), and the helper that creates them. In the stand-in a widget holds
// any property it is asked for.
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements.Widget
{
    public interface IWidget : IPropertyContainer, INamedElement
    {
        new string Name { get; set; }

        TargetTypes.IWidgetType WidgetType { get; }

        new IModelElement Parent { get; set; }
    }

    public interface IBaseWidget : IWidget
    {
        IList<IWidget> Children { get; }
    }

    /// <summary>A feature added to a widget; its properties are the feature's.</summary>
    public interface IFeature : IPropertyContainer
    {
    }

    /// <summary>The type of a widget feature.</summary>
    public interface IWidgetFeature : IType
    {
    }

    public class WidgetFeature : ModelType, IWidgetFeature
    {
        public WidgetFeature(string name) : base(name)
        {
        }
    }

    public interface IWidgetHelper
    {
        IBaseWidget CreateWidget(IProjectContext projectContext, string typeName);

        void AddFeature(IProjectContext projectContext, IBaseWidget widget, IWidgetFeature featureType);

        /// <summary>The widget's feature of that type, or null.</summary>
        IFeature GetFeature(IBaseWidget widget, IWidgetFeature featureType);

        void SetPosition(IWidget widget, int x, int y);
    }

    public static class WidgetExtensions
    {
        public static IList<IWidget> GetChildren(this IWidget widget)
        {
            return ((IBaseWidget)widget).Children;
        }
    }

    public class WidgetHelper : IWidgetHelper
    {
        public IBaseWidget CreateWidget(IProjectContext projectContext, string typeName)
        {
            var widget = new Widget(typeName);
            (projectContext.TypeManager.FindType(typeName) as TargetTypes.WidgetType)?.SetDefaultValues(widget);
            return widget;
        }

        public void AddFeature(IProjectContext projectContext, IBaseWidget widget, IWidgetFeature featureType)
        {
            if (GetFeature(widget, featureType) == null)
            {
                ((Widget)widget).Features.Add(new Feature(featureType) { Parent = widget });
            }
        }

        public IFeature GetFeature(IBaseWidget widget, IWidgetFeature featureType)
        {
            return ((Widget)widget).Features.OfType<Feature>().FirstOrDefault(feature => feature.Type == featureType);
        }

        public void SetPosition(IWidget widget, int x, int y)
        {
            widget.SetPropertyValue(widget.FindPropertyByName("x"), new IntModelValue(x));
            widget.SetPropertyValue(widget.FindPropertyByName("y"), new IntModelValue(y));
        }
    }

    /// <summary>Properties by name, created when first asked for.</summary>
    public abstract class InMemoryPropertyContainer : IPropertyContainer
    {
        private readonly Dictionary<string, IWidgetPropertyHandle> _handles = new Dictionary<string, IWidgetPropertyHandle>();
        private readonly Dictionary<IWidgetPropertyHandle, ModelValue> _values = new Dictionary<IWidgetPropertyHandle, ModelValue>();

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public event System.EventHandler<LifeCycleEventArgs> LifeCycleChanged;

        public ObjectId Id { get; set; }

        public IModelElement Parent { get; set; }

        public abstract IType ResolveType(IProjectContext projectContext);

        public IEnumerable<IWidgetPropertyHandle> GetProperties()
        {
            return _values.Keys;
        }

        public bool IsDatapoolLink(IWidgetPropertyHandle property)
        {
            return GetPropertyValue(property) is DatapoolLinkModelValueBase;
        }

        public ModelValue GetPropertyValue(IWidgetPropertyHandle property)
        {
            return _values.TryGetValue(property, out ModelValue value) ? value : null;
        }

        public IWidgetPropertyHandle FindPropertyByName(string name)
        {
            if (!_handles.TryGetValue(name, out IWidgetPropertyHandle handle))
            {
                _handles[name] = handle = new WidgetPropertyHandle(name, this);
            }
            return handle;
        }

        public void SetPropertyValue(IWidgetPropertyHandle property, ModelValue value)
        {
            _values[property] = value;
            RaisePropertyChanged(property.Name);
        }

        /// <summary>Tells of a change of the property of that name (the Studio's property names are lower case).</summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }

    public class Widget : InMemoryPropertyContainer, IBaseWidget
    {
        private string _name;

        public Widget(string typeName)
        {
            Id = new ObjectId();
            TypeName = typeName;
            WidgetType = new TargetTypes.WidgetType(typeName);
        }

        public string TypeName { get; }

        public TargetTypes.IWidgetType WidgetType { get; }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                RaisePropertyChanged("name");
            }
        }

        public IList<IWidget> Children { get; } = new System.Collections.ObjectModel.ObservableCollection<IWidget>();

        public IList<IFeature> Features { get; } = new List<IFeature>();

        public override IType ResolveType(IProjectContext projectContext)
        {
            return projectContext.TypeManager.FindType(TypeName);
        }
    }

    public class Feature : InMemoryPropertyContainer, IFeature
    {
        public Feature(IWidgetFeature type)
        {
            Type = type;
        }

        public IWidgetFeature Type { get; }

        public override IType ResolveType(IProjectContext projectContext)
        {
            return Type;
        }
    }
}
