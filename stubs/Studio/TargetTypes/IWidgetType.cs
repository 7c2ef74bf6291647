// Stand-in for the Studio editor (host program, not in this repository): the type of a widget (a target
// type such as GtfImage or a curve type).
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.TargetTypes
{
    public interface IWidgetType : IType
    {
        /// <summary>The name a new widget of the type gets.</summary>
        string DefaultName { get; }
    }

    public class WidgetType : ModelType, IWidgetType
    {
        public WidgetType(string name) : base(name)
        {
        }

        public string DefaultName => Name;

        /// <summary>The property values a new widget of the type gets.</summary>
        public System.Collections.Generic.IDictionary<string, Model.Elements.Value.ModelValue> DefaultValues { get; } =
            new System.Collections.Generic.Dictionary<string, Model.Elements.Value.ModelValue>();
    }
}
