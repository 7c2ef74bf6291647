// Stand-in for the Studio editor (host program, not in this repository): widget templates, their types and
// the widgets that are instances of a template.
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.TargetTypes;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements.Templates
{
    public class TemplateType : WidgetType, ITemplateType, IValueType
    {
        private readonly Dictionary<System.Type, object> _attached = new Dictionary<System.Type, object>();

        public TemplateType(string name, bool templatable) : base(name)
        {
            if (templatable)
            {
                Attach(new WidgetTemplateTypePolicy());
            }
        }

        public bool IsReference => false;

        public void Attach<T>(T value) where T : class => _attached[typeof(T)] = value;

        public T GetAttached<T>() where T : class => _attached.TryGetValue(typeof(T), out object value) ? (T)value : null;
    }

    /// <summary>A template made of a root widget.</summary>
    public class WidgetTemplate : ModelElement, IWidgetTemplate
    {
        public WidgetTemplate(ObjectId id, string name, IWidget root) : base(id, name, "template")
        {
            Root = root;
            root.Parent = this;
        }

        public IWidget Root { get; }
    }

    public static class WidgetInstanceFinder
    {
        /// <summary>The template instance the element is or lies in, or null.</summary>
        public static IWidgetTemplateInstance GetTemplateInstance(IModelElement element)
        {
            return element?.ToHierarchy().OfType<IWidgetTemplateInstance>().LastOrDefault();
        }
    }
}

namespace Jaldanex.Guide.Studio.TargetTypes
{
    /// <summary>Attached to the widget types that templates can be made of.</summary>
    public class WidgetTemplateTypePolicy
    {
    }
}

namespace Jaldanex.Guide.Studio.TypeSystem
{
    /// <summary>A widget type templates can be made of; as a value type it carries the template policy.</summary>
    public interface ITemplateType : TargetTypes.IWidgetType
    {
    }
}
