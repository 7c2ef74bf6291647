/*
 * Wraps one database object inside a migration transaction so migration steps can query and edit
 * it. Every read goes through the transaction's view, every write goes through the transaction
 * itself, and each change or failure is reported to the logger. TypeName is supplied by whoever
 * builds the wrapper rather than read from the object, and for children it is taken from the value
 * type of the property that references them. Removing a property marks its referenced child as
 * deleted through the controller, while moving a property does not, so the child survives under
 * its new owner. Wrappers are cheap and are re-created on every navigation call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;

namespace Jaldanex.Guide.Studio.Migration
{
    internal class MigrationObject : MigrationBase, IMigrationObject
    {
        /// <summary>
        /// Receives child objects that lose their owning property through MarkAsDeleted, and is
        /// handed on to every wrapper this class creates.
        /// </summary>
        private readonly IMigrationControllerInternal _controller;
        private readonly ITransaction _transaction;
        /// <summary>
        /// Object snapshot this wrapper was built with; it is never replaced, so Refresh returns a
        /// new wrapper instead of updating this one.
        /// </summary>
        private readonly IObject _object;

        public ObjectId Id => _object.Id;

        public IObjectDatabaseView View => _transaction.View;

        /// <summary>
        /// Name given at construction, which may be null; ChangeType and RenameType overwrite it
        /// only after their change succeeds.
        /// </summary>
        public string TypeName { get; private set; }

        public IMigrationLogger Logger { get; }

        public MigrationObject(IMigrationControllerInternal controller, ITransaction transaction, string typeName, IObject obj, IMigrationLogger logger)
        {
            _controller = controller;
            _transaction = transaction;
            TypeName = typeName;
            _object = obj;
            Logger = logger;
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison; a null or empty TypeName never matches, even when
        /// expectedTypeName is also empty.
        /// </summary>
        public bool TypeNameEquals(string expectedTypeName)
        {
            if (string.IsNullOrEmpty(TypeName))
            {
                return false;
            }

            return string.Equals(TypeName, expectedTypeName);
        }

        public bool TypeNameContains(string expectedTypeName)
        {
            if (string.IsNullOrEmpty(TypeName))
            {
                return false;
            }

            // Contains(string) compares ordinally, so "Item" does not match "item".
            return TypeName.Contains(expectedTypeName);
        }

        public bool TypeNameMatches(string pattern)
        {
            if (string.IsNullOrEmpty(TypeName))
            {
                return false;
            }

            // The pattern is not anchored, so "Item" matches "ListItemView"; add ^ and $ to test
            // the whole name.
            return Regex.IsMatch(TypeName, pattern);
        }

        public bool TypeNameEndsWith(string expectedTypeName)
        {
            if (string.IsNullOrEmpty(TypeName))
            {
                return false;
            }

            // EndsWith(string) without a comparison argument uses the current culture, unlike the
            // ordinal checks above.
            return TypeName.EndsWith(expectedTypeName);
        }

        /// <summary>
        /// Walks two levels up. This object's parent reference gives the parent object, and the
        /// parent's own referencing property gives the parent's type name. A parent that has no
        /// parent of its own therefore yields null, as does any link that fails to resolve.
        /// </summary>
        public IMigrationObject GetParent()
        {
            PropertyReference parentObjectReference = _transaction.View.ResolveParent(_object.Id);
            if (parentObjectReference == null)
            {
                return null;
            }

            IObject parentObject = _transaction.View.ResolveObject(parentObjectReference.ObjectId);
            if (parentObject == null)
            {
                return null;
            }

            PropertyReference parentObjectPropertyReference = _transaction.View.ResolveParent(parentObject.Id);
            if (parentObjectPropertyReference == null)
            {
                return null;
            }

            IProperty parentObjectProperty = _transaction.View.ResolveProperty(parentObjectPropertyReference);
            if (parentObjectProperty == null)
            {
                return null;
            }

            return CreateMigrationObject(parentObjectProperty, parentObject);
        }

        private IMigrationObject CreateMigrationObject(IProperty parentObjectProperty, IObject parentObject)
        {
            // The wrapper's name is the value type name of the referencing property, not the
            // object's own Type.
            return new MigrationObject(_controller, _transaction,
                parentObjectProperty.Value.ValueType.Name, parentObject, Logger);
        }

        /// <summary>
        /// Lazily yields one entry per object-reference property, in property order; enumerating
        /// twice builds new wrappers each time.
        /// </summary>
        public IEnumerable<IMigrationObject> GetChildren()
        {
            foreach (IMigrationProperty property in GetProperties())
            {
                if (property.IsObjectReference())
                {
                    yield return property.GetReferencedObject();
                }
            }
        }

        /// <summary>
        /// Only properties whose value type name equals typeName exactly are used, and each
        /// contributes at most its first child; properties without a child map to null and are
        /// filtered out.
        /// </summary>
        public IEnumerable<IMigrationObject> GetChildrenByType(string typeName)
        {
            IEnumerable<IProperty> filteredProperties = FilterPropertiesByType(_object.Properties, typeName);
            return filteredProperties.Select(GetChildObject).Where(childObj => childObj != null);
        }

        public IMigrationObject GetChildByName(string name)
        {
            IProperty childProperty = FindPropertyByName(name);
            if (childProperty == null)
            {
                return null;
            }

            return GetChildObject(childProperty);
        }

        private IMigrationObject GetChildObject(IProperty childProperty)
        {
            // Only the first reference is taken, so a list-valued property gives at most its first
            // element here.
            ObjectReference childObjectReference = childProperty.Value.GetChildReferences().FirstOrDefault();
            if (childObjectReference == null || Equals(childObjectReference, ObjectReference.NoObject))
            {
                //Does not have any children or has a child reference by type reference but no child
                return null;
            }

            IObject childObject = _transaction.View.ResolveObject(childObjectReference);
            return CreateMigrationObject(childProperty, childObject);
        }

        public IEnumerable<IMigrationProperty> GetProperties()
        {
            foreach (IProperty property in _object.Properties)
            {
                yield return new MigrationProperty(_controller, _transaction, _object, property, Logger);
            }
        }

        public bool HasProperty(string name)
        {
            return _object.FindPropertyByName(name) != null;
        }

        public IMigrationProperty FindProperty(string name)
        {
            IProperty property = _object.FindPropertyByName(name);
            if (property == null)
            {
                return null;
            }

            return new MigrationProperty(_controller, _transaction, _object, property, Logger);
        }

        /// <summary>
        /// A missing name is logged and ignored rather than thrown, so the call does nothing on an
        /// object without that property.
        /// </summary>
        public void RemoveProperty(string name)
        {
            IProperty prop = FindPropertyByName(name);
            if (prop == null)
            {
                Logger.LogErrorUnableToFindProperty(name);
                return;
            }

            RemoveProperty(prop);
        }

        public void RemoveProperty(int id)
        {
            IProperty prop = FindPropertyById(id);
            if (prop == null)
            {
                Logger.LogErrorUnableToFindProperty(id.ToString());
                return;
            }

            RemoveProperty(prop);
        }

        /// <summary>
        /// The child is resolved and passed to MarkAsDeleted while the property still links to it,
        /// before the property is removed; only the property's first child reference is marked.
        /// </summary>
        private void RemoveProperty(IProperty prop)
        {
            RemoveChildObject(prop);
            RemovePropertyInternal(prop);
        }

        private void RemovePropertyInternal(IProperty prop)
        {
            try
            {
                // Logging follows the removal, so only successful removals are recorded; an
                // ArgumentException is logged and then rethrown to the caller.
                _transaction.RemovePropertyById(_object.Id, prop.Id);
                Logger.LogObjectRemoveProperty(this, prop);
            }
            catch (ArgumentException)
            {
                Logger.LogErrorUnableToRemoveProperty(_object, prop);
                throw;
            }
        }

        private void RemoveChildObject(IProperty prop)
        {
            var childObj = GetChildObject(prop);
            if (childObj == null)
            {
                return;
            }

            _controller.MarkAsDeleted(childObj);
        }

        public IMigrationProperty AddProperty(string name, IValue value)
        {
            try
            {
                // A rejected add surfaces as ArgumentException, which is logged with the requested
                // name and rethrown.
                IProperty prop = _transaction.AddProperty(_object.Id, name, value);
                MigrationProperty mProp = new MigrationProperty(_controller, _transaction, _object, prop, Logger);
                Logger.LogObjectAddProperty(this, prop);
                return mProp;
            }
            catch (ArgumentException)
            {
                Logger.LogErrorUnableToAddProperty(_object, name);
                throw;
            }
        }

        /// <summary>
        /// Works like AddProperty but places the new property at index in the object's property
        /// order.
        /// </summary>
        public IMigrationProperty InsertProperty(int index, string name, IValue value)
        {
            try
            {
                IProperty prop = _transaction.InsertProperty(_object.Id, index, name, value);
                MigrationProperty mProp = new MigrationProperty(_controller, _transaction, _object, prop, Logger);
                Logger.LogObjectInsertProperty(this, prop);
                return mProp;
            }
            catch (ArgumentException)
            {
                Logger.LogErrorUnableToInsertProperty(_object, name);
                throw;
            }
        }

        /// <summary>
        /// The target receives a property with the same name and value, then the original is
        /// removed without MarkAsDeleted, so any child it referenced is now owned by the target. If
        /// the target rejects the add, the exception escapes before anything is removed here.
        /// </summary>
        public void MoveProperty(string propertyName, IMigrationObject target)
        {
            IProperty prop = FindPropertyByName(propertyName);
            if (prop == null)
            {
                Logger.LogErrorUnableToFindProperty(propertyName);
                return;
            }

            target.AddProperty(propertyName, prop.Value);
            //Child objects stay the same because moving a property is adding and deleting a property

            //Remove property
            RemovePropertyInternal(prop);
        }

        public void RemovePropertiesByType(string propertyTypeName)
        {
            // ToList takes a snapshot first, because each removal changes the object's properties
            // while they would otherwise still be enumerated.
            var filteredProperties = FilterPropertiesByType(_object.Properties, propertyTypeName).ToList();
            foreach (var property in filteredProperties)
                RemoveProperty(property);
        }

        private IEnumerable<IProperty> FilterPropertiesByType(IEnumerable<IProperty> properties, string propertyType)
        {
            return properties
                .Where(property => string.Equals(property.Value.ValueType.Name, propertyType));
        }

        private IProperty FindPropertyByName(string name)
        {
            return _object.FindPropertyByName(name);
        }

        private IProperty FindPropertyById(int id)
        {
            return _object.FindPropertyById(id);
        }

        /// <summary>
        /// Only objects implementing IObjectExchangeable can change type; others are logged and
        /// left unchanged without an exception, and TypeName keeps its old value.
        /// </summary>
        public void ChangeType(IValueType newType)
        {
            try
            {
                string oldObjectTypeName = TypeName;
                if (_object is IObjectExchangeable exchangeableObj)
                {
                    exchangeableObj.ChangeValueType(newType);
                    TypeName = newType.Name;
                    Logger.LogObjectChangeValueType(this, oldObjectTypeName);
                }
                else
                {
                    Logger.LogErrorUnableToChangeTypeOfObject(_object, newType.Name);
                }
            }
            catch (ArgumentException)
            {
                Logger.LogErrorUnableToChangeTypeOfObject(_object, newType.Name);
                throw;
            }
        }

        /// <summary>
        /// The referencing property in the parent is renamed first, then the object's own Type is
        /// passed with a loader for the new name; if that second step throws, the first is not
        /// undone here.
        /// </summary>
        public void RenameType(string newTypeName)
        {
            try
            {
                string oldObjectTypeName = TypeName;

                RenameReferencingPropertyValueType(newTypeName);

                RenameType(_object.Type, new DefaultTypeLoader(newTypeName));
                TypeName = newTypeName;
                Logger.LogObjectChangeValueType(this, oldObjectTypeName);
            }
            catch (ArgumentException)
            {
                Logger.LogErrorUnableToChangeTypeOfObject(_object, newTypeName);
                throw;
            }
        }

        private void RenameReferencingPropertyValueType(string newObjectTypeName)
        {
            IMigrationProperty referencingProperty = GetReferencingPropertyInParent();
            if (referencingProperty == null)
            {
                return;
            }

            // List-valued references are left unchanged, since such a property holds several
            // objects and the walker reads their names from each object's own Type.
            ObjectReferenceListValue listValue = referencingProperty.Value<ObjectReferenceListValue>();
            if (listValue == null)
            {
                referencingProperty.RenameValueType(newObjectTypeName);
            }
        }

        private IMigrationProperty GetReferencingPropertyInParent()
        {
            PropertyReference parentPropRef = _transaction.View.ResolveParent(_object.Id);
            if (parentPropRef == null)
            {
                return null;
            }

            IProperty referencingProperty = _transaction.View.ResolveProperty(parentPropRef);
            if (referencingProperty == null)
            {
                return null;
            }

            // No owning object is passed, because this property belongs to the parent rather than
            // to this object.
            return new MigrationProperty(_controller, _transaction, null, referencingProperty, Logger);
        }

        public ObjectId CloneObject(IObjectDatabaseCopier copier)
        {
            // The view is cast to IUpdatingObjectDatabaseView, so a view of another kind raises
            // InvalidCastException.
            return copier.Copy(Id, (IUpdatingObjectDatabaseView)_transaction.View, _transaction);
        }

        /// <summary>
        /// The copy keeps this wrapper's TypeName but is not linked into any parent by this method.
        /// </summary>
        public IMigrationObject CloneMigrationObject(IObjectDatabaseCopier copier)
        {
            ObjectId newObjId = CloneObject(copier);
            IObject newObj = _transaction.View.ResolveObject(newObjId);
            return new MigrationObject(_controller, _transaction, TypeName, newObj, Logger);
        }

        public void ExecuteSpecial(Action<ITransaction> action)
        {
            // A null action is ignored.
            action?.Invoke(_transaction);
        }

        /// <summary>
        /// Creates the object in the transaction, then appends a reference property named childName
        /// pointing to it; the returned wrapper carries typeName.
        /// </summary>
        public IMigrationObject AddChild(string childName, string typeName)
        {
            var type = new LoadingType(new DefaultTypeLoader(typeName), false);
            IObject newObj = _transaction.CreateObject(type);
            AddProperty(childName, new ObjectReferenceValue(newObj.Id, type));
            return new MigrationObject(_controller, _transaction, typeName, newObj, Logger);
        }

        /// <summary>
        /// Works like AddChild but inserts the reference property at index.
        /// </summary>
        public IMigrationObject InsertChild(int index, string childName, string typeName)
        {
            var type = new LoadingType(new DefaultTypeLoader(typeName), false);
            IObject newObj = _transaction.CreateObject(type);
            InsertProperty(index, childName, new ObjectReferenceValue(newObj.Id, type));
            return new MigrationObject(_controller, _transaction, typeName, newObj, Logger);
        }

        /// <summary>
        /// Re-resolves the object by Id from the current view so later reads see changes made
        /// through the transaction; TypeName is carried over unchanged.
        /// </summary>
        public IMigrationObject Refresh()
        {
            IObject refreshedObject = _transaction.View.ResolveObject(Id);
            return new MigrationObject(_controller, _transaction, TypeName, refreshedObject, Logger);
        }
    }
}
