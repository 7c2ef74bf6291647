// Stand-in for the Studio editor (host program, not in this repository): an object of the Studio's
// object database, a typed list of named properties.
using System.Collections.Generic;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;

namespace Jaldanex.Guide.Studio.ObjectDatabase
{
    public interface IObject
    {
        ObjectId Id { get; }
        IValueType Type { get; }
        IReadOnlyList<IProperty> Properties { get; }
        IProperty FindPropertyByName(string name);
        IProperty FindPropertyById(int id);
    }

    /// <summary>An object whose type can be exchanged in place (migration).</summary>
    public interface IObjectExchangeable : IObject
    {
        void ChangeValueType(IValueType newType);
    }

    public interface IProperty
    {
        /// <summary>Unique within its object.</summary>
        int Id { get; }
        string Name { get; }
        IValue Value { get; }
    }
}
