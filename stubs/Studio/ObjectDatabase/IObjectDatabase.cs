// Stand-in for the Studio editor (host program, not in this repository): the object database, its
// versions, the views on it and the transactions that change it.
using System;
using System.Collections.Generic;
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;

namespace Jaldanex.Guide.Studio.ObjectDatabase
{
    public interface IVersion
    {
        string Name { get; }

        /// <summary>The version this one was made from, or null.</summary>
        IVersion Parent { get; }

        /// <summary>The objects the version's transaction changed.</summary>
        IEnumerable<Change.IChange> Changes { get; }
    }

    public interface IObjectDatabase
    {
        ObjectId Root { get; set; }
        IReadOnlyList<IVersion> VersionHistory { get; }
    }

    public interface IObjectDatabaseController
    {
        IObjectDatabase Database { get; }
        ITransaction BeginTransaction(string name, IObjectDatabaseView view, object tag);
    }

    public interface IObjectDatabaseView
    {
        IObjectDatabaseController Controller { get; }
        IVersion CheckedOutVersion { get; }
        void Checkout(IVersion version);
        ITransaction BeginTransaction(string name);
        IObject ResolveObject(ObjectId id);
        IObject ResolveObject(ObjectReference reference);
        IProperty ResolveProperty(PropertyReference reference);

        /// <summary>The property that holds the object as a child, or null for the root.</summary>
        PropertyReference ResolveParent(ObjectId id);
        PropertyReference ResolveParent(ObjectReference reference);
    }

    /// <summary>A view that follows the changes of its transactions.</summary>
    public interface IUpdatingObjectDatabaseView : IObjectDatabaseView
    {
        /// <summary>Raised when a transaction of the view ends.</summary>
        event EventHandler VersionCompleted;
    }

    /// <summary>Changes the database; a change to a missing object or property throws ArgumentException.</summary>
    public interface ITransaction : IDisposable
    {
        IObjectDatabaseView View { get; }
        IVersion Version { get; }
        IObject CreateObject(IValueType type);
        IObject CreateObject(ObjectId id, IValueType type);
        IProperty AddProperty(ObjectId objectId, string name, IValue value);

        /// <summary>Adds a property under a given id (moving a property keeps its id).</summary>
        IProperty AddProperty(ObjectId objectId, int propertyId, string name, IValue value);
        IProperty InsertProperty(ObjectId objectId, int index, string name, IValue value);
        void EditPropertyById(ObjectId objectId, int propertyId, string name, IValue value);
        void RemovePropertyById(ObjectId objectId, int propertyId);
        void RemovePropertyByIndex(ObjectId objectId, int index);
    }

    public interface IObjectDatabaseFactory
    {
        IObjectDatabase CreateDatabase();
        IObjectDatabaseController CreateController(IObjectDatabase database);
        IUpdatingObjectDatabaseView CreateUpdatingView(IObjectDatabaseController controller);
    }
}
