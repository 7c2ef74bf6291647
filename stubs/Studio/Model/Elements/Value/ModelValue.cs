// Stand-in for the Studio editor (host program, not in this repository): the values that model
// elements and datapool items hold.
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements.Value
{
    public abstract class ModelValue
    {
    }

    public class StringModelValue : ModelValue
    {
        public StringModelValue(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    public class ListModelValue : ModelValue
    {
        public ListModelValue(IListType type, IEnumerable<ModelValue> values)
        {
            Type = type;
            List = values.ToList();
        }

        public IListType Type { get; }

        public IList<ModelValue> List { get; }
    }

    /// <summary>A value that is a model element, e.g. the variant values of a datapool item.</summary>
    public class ElementModelValue : ModelValue
    {
        public ElementModelValue(IModelElement element)
        {
            Element = element;
        }

        public IModelElement Element { get; }
    }

    public abstract class DatapoolLinkModelValueBase : ModelValue
    {
        protected DatapoolLinkModelValueBase(IDpItem item)
        {
            Item = item;
        }

        public IDpItem Item { get; }
    }

    /// <summary>A property's link to a datapool item.</summary>
    public class DatapoolLinkModelValue : DatapoolLinkModelValueBase
    {
        public DatapoolLinkModelValue(IDpItem item) : base(item)
        {
        }
    }
}
