// Stand-in for the Studio editor (host program, not in this repository): a plain in-memory object
// database. It keeps one live state; each transaction adds a version to the history, and checking
// out a version marks it as the view's current one (no older state is kept).
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;

namespace Jaldanex.Guide.Studio.ObjectDatabase
{
    [Export(typeof(IObjectDatabaseFactory))]
    public class ObjectDatabaseFactory : IObjectDatabaseFactory
    {
        public IObjectDatabase CreateDatabase()
        {
            return new InMemoryDatabase();
        }

        public IObjectDatabaseController CreateController(IObjectDatabase database)
        {
            return new Controller((InMemoryDatabase)database);
        }

        public IUpdatingObjectDatabaseView CreateUpdatingView(IObjectDatabaseController controller)
        {
            return new View(controller);
        }

        private sealed class Version : IVersion
        {
            public Version(string name, IVersion parent)
            {
                Name = name;
                Parent = parent;
            }

            public string Name { get; }

            public IVersion Parent { get; }

            public readonly List<Change.IChange> ChangeList = new List<Change.IChange>();

            public IEnumerable<Change.IChange> Changes => ChangeList;
        }

        private sealed class InMemoryDatabase : IObjectDatabase
        {
            public readonly Dictionary<ObjectId, StoredObject> Objects = new Dictionary<ObjectId, StoredObject>();
            public readonly List<IVersion> Versions = new List<IVersion>();

            public ObjectId Root { get; set; }

            public IReadOnlyList<IVersion> VersionHistory => Versions;
        }

        private sealed class Controller : IObjectDatabaseController
        {
            private readonly InMemoryDatabase _database;

            public Controller(InMemoryDatabase database)
            {
                _database = database;
            }

            public IObjectDatabase Database => _database;

            public ITransaction BeginTransaction(string name, IObjectDatabaseView view, object tag)
            {
                var version = new Version(name, _database.Versions.LastOrDefault());
                _database.Versions.Add(version);
                return new Transaction(_database, view, version);
            }
        }

        private sealed class View : IUpdatingObjectDatabaseView
        {
            public View(IObjectDatabaseController controller)
            {
                Controller = controller;
            }

            public IObjectDatabaseController Controller { get; }

            public IVersion CheckedOutVersion { get; private set; }

            public event EventHandler VersionCompleted;

            public void RaiseVersionCompleted() => VersionCompleted?.Invoke(this, EventArgs.Empty);

            private Dictionary<ObjectId, StoredObject> Objects => ((InMemoryDatabase)Controller.Database).Objects;

            public void Checkout(IVersion version)
            {
                CheckedOutVersion = version;
            }

            public ITransaction BeginTransaction(string name)
            {
                var transaction = Controller.BeginTransaction(name, this, null);
                CheckedOutVersion = transaction.Version;
                return transaction;
            }

            public IObject ResolveObject(ObjectId id)
            {
                return id != null && Objects.TryGetValue(id, out var obj) ? obj : null;
            }

            public IObject ResolveObject(ObjectReference reference)
            {
                return ResolveObject(reference?.ObjectId);
            }

            public IProperty ResolveProperty(PropertyReference reference)
            {
                return reference == null ? null : ResolveObject(reference.ObjectId)?.FindPropertyById(reference.PropertyId);
            }

            public PropertyReference ResolveParent(ObjectReference reference)
            {
                return ResolveParent(reference?.ObjectId);
            }

            public PropertyReference ResolveParent(ObjectId id)
            {
                foreach (var obj in Objects.Values)
                {
                    var property = obj.Properties.FirstOrDefault(p => p.Value.GetChildReferences().Any(r => Equals(r.ObjectId, id)));
                    if (property != null)
                    {
                        return new PropertyReference(obj.Id, property.Id, property.Name);
                    }
                }

                return null;
            }
        }

        private sealed class Transaction : ITransaction, IObjectDeleter
        {
            private readonly InMemoryDatabase _database;

            public Transaction(InMemoryDatabase database, IObjectDatabaseView view, IVersion version)
            {
                _database = database;
                View = view;
                Version = version;
            }

            public IObjectDatabaseView View { get; }

            public IVersion Version { get; }

            public IObject CreateObject(IValueType type)
            {
                return CreateObject(new ObjectId(), type);
            }

            public IObject CreateObject(ObjectId id, IValueType type)
            {
                if (_database.Objects.ContainsKey(id))
                {
                    throw new ArgumentException("Object " + id + " exists already.", nameof(id));
                }

                var obj = new StoredObject(id, type);
                _database.Objects.Add(id, obj);
                return obj;
            }

            public IProperty AddProperty(ObjectId objectId, string name, IValue value)
            {
                var obj = Get(objectId);
                return Insert(obj, obj.PropertyList.Count, obj.LastPropertyId + 1, name, value);
            }

            public IProperty InsertProperty(ObjectId objectId, int index, string name, IValue value)
            {
                var obj = Get(objectId);
                return Insert(obj, index, obj.LastPropertyId + 1, name, value);
            }

            public IProperty AddProperty(ObjectId objectId, int propertyId, string name, IValue value)
            {
                var obj = Get(objectId);
                return Insert(obj, obj.PropertyList.Count, propertyId, name, value);
            }

            private static IProperty Insert(StoredObject obj, int index, int propertyId, string name, IValue value)
            {
                if (index < 0 || index > obj.PropertyList.Count || obj.FindPropertyById(propertyId) != null)
                {
                    throw new ArgumentException("Cannot insert property " + name + " at " + index + ".", nameof(name));
                }

                var property = new StoredProperty(propertyId, name, value);
                obj.PropertyList.Insert(index, property);
                obj.LastPropertyId = Math.Max(obj.LastPropertyId, propertyId);
                return property;
            }

            public void EditPropertyById(ObjectId objectId, int propertyId, string name, IValue value)
            {
                var property = GetProperty(objectId, propertyId);
                property.Name = name;
                property.Value = value;
            }

            public void RemovePropertyById(ObjectId objectId, int propertyId)
            {
                Get(objectId).PropertyList.Remove(GetProperty(objectId, propertyId));
            }

            public void RemovePropertyByIndex(ObjectId objectId, int index)
            {
                var obj = Get(objectId);
                if (index < 0 || index >= obj.PropertyList.Count)
                {
                    throw new ArgumentException("No property at " + index + ".", nameof(index));
                }

                obj.PropertyList.RemoveAt(index);
            }

            public void DeleteObject(ObjectId id)
            {
                _database.Objects.Remove(id);
            }

            public void Dispose()
            {
                (View as View)?.RaiseVersionCompleted();
            }

            private StoredObject Get(ObjectId id)
            {
                if (id == null || !_database.Objects.TryGetValue(id, out var obj))
                {
                    throw new ArgumentException("No object " + id + ".", nameof(id));
                }

                ((Version)Version).ChangeList.Add(new Change.ObjectChange(id));
                return obj;
            }

            private StoredProperty GetProperty(ObjectId objectId, int propertyId)
            {
                var property = (StoredProperty)Get(objectId).FindPropertyById(propertyId);
                if (property == null)
                {
                    throw new ArgumentException("Object " + objectId + " has no property " + propertyId + ".", nameof(propertyId));
                }

                return property;
            }
        }

        private sealed class StoredObject : IObjectExchangeable
        {
            public readonly List<StoredProperty> PropertyList = new List<StoredProperty>();
            public int LastPropertyId;

            public StoredObject(ObjectId id, IValueType type)
            {
                Id = id;
                Type = type;
            }

            public ObjectId Id { get; }

            public IValueType Type { get; private set; }

            public IReadOnlyList<IProperty> Properties => PropertyList;

            public IProperty FindPropertyByName(string name)
            {
                return PropertyList.FirstOrDefault(p => p.Name == name);
            }

            public IProperty FindPropertyById(int id)
            {
                return PropertyList.FirstOrDefault(p => p.Id == id);
            }

            public void ChangeValueType(IValueType newType)
            {
                Type = newType;
            }
        }

        private sealed class StoredProperty : IProperty
        {
            public StoredProperty(int id, string name, IValue value)
            {
                Id = id;
                Name = name;
                Value = value;
            }

            public int Id { get; }

            public string Name { get; set; }

            public IValue Value { get; set; }
        }
    }

    /// <summary>What the transactions of this database do beyond ITransaction, for ObjectTreeDeleter.</summary>
    internal interface IObjectDeleter
    {
        void DeleteObject(ObjectId id);
    }
}
