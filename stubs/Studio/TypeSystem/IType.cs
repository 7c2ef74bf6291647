// Stand-in for the Studio editor (host program, not in this repository): the Studio's type system, a
// type manager that finds the project's types by name.
using System.Collections.Generic;

namespace Jaldanex.Guide.Studio.TypeSystem
{
    public interface IType
    {
        string Name { get; }

        /// <summary>Whether values of the other type may be used where this type is expected (in the stand-in: the same type).</summary>
        bool IsAssignableFrom(IType other);
    }

    public interface IListType : IType
    {
    }

    public interface ITypeManager
    {
        IEnumerable<IType> Types { get; }

        IType FindType(string name);
    }

    public class ModelType : IType
    {
        public ModelType(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool IsAssignableFrom(IType other)
        {
            return other != null && other.Name == Name;
        }
    }

    public class ListModelType : ModelType, IListType
    {
        public ListModelType(string name) : base(name)
        {
        }
    }

    public class TypeManager : ITypeManager
    {
        private readonly Dictionary<string, IType> _types = new Dictionary<string, IType>();

        public TypeManager(params IType[] types)
        {
            foreach (IType type in types)
            {
                _types[type.Name] = type;
            }
        }

        public IEnumerable<IType> Types => _types.Values;

        public IType FindType(string name)
        {
            return name != null && _types.TryGetValue(name, out IType type) ? type : null;
        }
    }
}
