// Stand-in for the Studio editor (host program, not in this repository): the typed values that the
// properties of the object database hold.
using System.Collections.Generic;
using System.Collections.Immutable;
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;

namespace Jaldanex.Guide.Studio.ObjectDatabase.Value
{
    public interface IValueType
    {
        string Name { get; }

        /// <summary>True when the values of this type refer to objects held elsewhere; false when they hold them.</summary>
        bool IsReference { get; }

        void Attach<T>(T value) where T : class;
        T GetAttached<T>() where T : class;
    }

    public interface IValue
    {
        IValueType ValueType { get; }

        T ApplyVisitor<T>(IValueVisitor<T> visitor);

        /// <summary>The objects this value holds as children: none unless it holds objects and its type is no reference.</summary>
        IEnumerable<ObjectReference> GetChildReferences();
    }

    public interface IValueVisitor<out T>
    {
        T Visit(int value, IValueType valueType);
        T Visit(float value, IValueType valueType);
        T Visit(bool value, IValueType valueType);
        T Visit(string value, IValueType valueType);
        T Visit(ObjectReference value, IValueType valueType);
        T Visit(PropertyReference value, IValueType valueType);
        T Visit(ImmutableList<int> value, IValueType valueType);
        T Visit(ImmutableList<float> value, IValueType valueType);
        T Visit(ImmutableList<bool> value, IValueType valueType);
        T Visit(ImmutableList<string> value, IValueType valueType);
        T Visit(ImmutableList<ObjectReference> value, IValueType valueType);
        T Visit(ImmutableList<PropertyReference> value, IValueType valueType);
    }

    public abstract class AbstractValue<T> : IValue
    {
        protected AbstractValue(T data, IValueType valueType)
        {
            Data = data;
            ValueType = valueType;
        }

        public T Data { get; set; }

        public IValueType ValueType { get; }

        public abstract TResult ApplyVisitor<TResult>(IValueVisitor<TResult> visitor);

        public virtual IEnumerable<ObjectReference> GetChildReferences()
        {
            return ImmutableList<ObjectReference>.Empty;
        }
    }
}
