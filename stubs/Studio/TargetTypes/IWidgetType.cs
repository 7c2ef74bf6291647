// Stand-in for the Studio editor (host program, not in this repository): the type of a widget (a target
// type such as GtfImage or a curve type).
using System;
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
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

        /// <summary>The property values a new widget of the type gets, each made for the widget.</summary>
        public IDictionary<string, Func<IWidget, ModelValue>> DefaultValues { get; } = new Dictionary<string, Func<IWidget, ModelValue>>();

        public void SetDefaultValues(IWidget widget)
        {
            foreach (var value in DefaultValues)
            {
                widget.SetPropertyValue(widget.FindPropertyByName(value.Key), value.Value(widget));
            }
        }
    }
}
