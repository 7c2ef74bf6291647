// Stand-in for the Studio editor (host program, not in this repository): the value classes, one for
// each kind of data that IValueVisitor knows.
using System.Collections.Generic;
using System.Collections.Immutable;
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;

namespace Jaldanex.Guide.Studio.ObjectDatabase.Value
{
    public class IntValue : AbstractValue<int>
    {
        public IntValue(int data, IValueType valueType) : base(data, valueType)
        {
        }

        public override T ApplyVisitor<T>(IValueVisitor<T> visitor)
        {
            return visitor.Visit(Data, ValueType);
        }
    }

    public class IntListValue : AbstractValue<ImmutableList<int>>
    {
        public IntListValue(ImmutableList<int> data, IValueType valueType) : base(data, valueType)
        {
        }

        public override T ApplyVisitor<T>(IValueVisitor<T> visitor)
        {
            return visitor.Visit(Data, ValueType);
        }
    }

    public class FloatValue : AbstractValue<float>
    {
        public FloatValue(float data, IValueType valueType) : base(data, valueType)
        {
        }

        public override T ApplyVisitor<T>(IValueVisitor<T> visitor)
        {
            return visitor.Visit(Data, ValueType);
        }
    }

    public class FloatListValue : AbstractValue<ImmutableList<float>>
    {
        public FloatListValue(ImmutableList<float> data, IValueType valueType) : base(data, valueType)
        {
        }

        public override T ApplyVisitor<T>(IValueVisitor<T> visitor)
        {
            return visitor.Visit(Data, ValueType);
        }
    }

    public class BoolValue : AbstractValue<bool>
    {
        public BoolValue(bool data, IValueType valueType) : base(data, valueType)
        {
        }

        public override T ApplyVisitor<T>(IValueVisitor<T> visitor)
        {
            return visitor.Visit(Data, ValueType);
        }
    }

    public class BoolListValue : AbstractValue<ImmutableList<bool>>
    {
        public BoolListValue(ImmutableList<bool> data, IValueType valueType) : base(data, valueType)
        {
        }

        public override T ApplyVisitor<T>(IValueVisitor<T> visitor)
        {
            return visitor.Visit(Data, ValueType);
        }
    }

    public class StringValue : AbstractValue<string>
    {
        public StringValue(string data, IValueType valueType) : base(data, valueType)
        {
        }

        public override T ApplyVisitor<T>(IValueVisitor<T> visitor)
        {
            return visitor.Visit(Data, ValueType);
        }
    }

    public class StringListValue : AbstractValue<ImmutableList<string>>
    {
        public StringListValue(ImmutableList<string> data, IValueType valueType) : base(data, valueType)
        {
        }

        public override T ApplyVisitor<T>(IValueVisitor<T> visitor)
        {
            return visitor.Visit(Data, ValueType);
        }
    }

    public class PropertyReferenceValue : AbstractValue<PropertyReference>
    {
        public PropertyReferenceValue(PropertyReference data, IValueType valueType) : base(data, valueType)
        {
        }

        public override T ApplyVisitor<T>(IValueVisitor<T> visitor)
        {
            return visitor.Visit(Data, ValueType);
        }
    }

    public class PropertyReferenceListValue : AbstractValue<ImmutableList<PropertyReference>>
    {
        public PropertyReferenceListValue(ImmutableList<PropertyReference> data, IValueType valueType) : base(data, valueType)
        {
        }

        public override T ApplyVisitor<T>(IValueVisitor<T> visitor)
        {
            return visitor.Visit(Data, ValueType);
        }
    }

    public class ObjectReferenceValue : AbstractValue<ObjectReference>
    {
        public ObjectReferenceValue(ObjectReference data, IValueType valueType) : base(data, valueType)
        {
        }

        public ObjectReferenceValue(ObjectId data, IValueType valueType) : this(new ObjectReference(data), valueType)
        {
        }

        public override IEnumerable<ObjectReference> GetChildReferences()
        {
            return ValueType.IsReference || Data.ObjectId == null ? base.GetChildReferences() : new[] { Data };
        }

        public override T ApplyVisitor<T>(IValueVisitor<T> visitor)
        {
            return visitor.Visit(Data, ValueType);
        }
    }

    public class ObjectReferenceListValue : AbstractValue<ImmutableList<ObjectReference>>
    {
        public ObjectReferenceListValue(ImmutableList<ObjectReference> data, IValueType valueType) : base(data, valueType)
        {
        }

        public override IEnumerable<ObjectReference> GetChildReferences()
        {
            return ValueType.IsReference ? base.GetChildReferences() : Data.FindAll(r => r.ObjectId != null);
        }

        public override T ApplyVisitor<T>(IValueVisitor<T> visitor)
        {
            return visitor.Visit(Data, ValueType);
        }
    }

}
