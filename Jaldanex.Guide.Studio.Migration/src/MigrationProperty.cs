/*
 * Wraps one object-database property, together with the object that holds it, so migration steps
 * can read, retarget, rename and retype it inside an open transaction. Reads resolve references
 * through the transaction's view and return null when a reference or parent cannot be resolved.
 * Writes go through the transaction using the holding object's id and the property's id, and each
 * successful change is reported to the migration logger. Objects and properties returned are new
 * wrappers sharing the same controller, transaction and logger.
 */
using System;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;

namespace Jaldanex.Guide.Studio.Migration
{
    internal class MigrationProperty : MigrationBase, IMigrationProperty
    {
        private readonly ITransaction _transaction;
        private readonly IObject _parentObject;
        private readonly IMigrationControllerInternal _controller;
        private readonly IProperty _property;
        private readonly IMigrationLogger _logger;

        public MigrationProperty(IMigrationControllerInternal controller, ITransaction transaction, IObject parentObject, IProperty prop, IMigrationLogger logger)
        {
            _controller = controller;
            _property = prop;
            _transaction = transaction;
            _parentObject = parentObject;
            _logger = logger;
        }

        /// <summary>
        /// Read from the current value each time, so it reflects any value set through this
        /// wrapper.
        /// </summary>
        public IValueType ValueType => _property.Value.ValueType;

        public string Name => _property.Name;
        /// <summary>
        /// Null when there is no value type.
        /// </summary>
        public string ValueTypeName => ValueType?.Name;
        public int PropertyId => _property.Id;

        public bool IsObjectReference()
        {
            return ObjectDatabaseExtensions.IsDataTypeObjectReference(_property);
        }

        public bool IsPropertyReference()
        {
            return ObjectDatabaseExtensions.IsDataTypePropertyReference(_property);
        }

        public IMigrationObject GetReferencedObject()
        {
            ObjectId refObjectId = GetReferencedObjectId();
            if (refObjectId == null)
            {
                return null;
            }

            IObject refObject = _transaction.View.ResolveObject(refObjectId);
            if (refObject == null)
            {
                return null;
            }

            // The wrapper receives this property's own value type name, for example
            // "objectref(x)", not a name read from the resolved object.
            return new MigrationObject(_controller, _transaction, ValueTypeName, refObject, _logger);
        }

        public IMigrationProperty GetReferencedProperty()
        {
            if (!IsPropertyReference())
            {
                return null;
            }

            IValue val = _property.Value;
            // This cast is guarded by the IsPropertyReference check above.
            PropertyReference propRef = ((PropertyReferenceValue)val).Data;
            IProperty prop = _transaction.View.ResolveProperty(propRef);
            if (prop == null)
            {
                return null;
            }

            // The wrapper's holding object is the one named in the reference, not this property's
            // holder.
            IObject reffObject = _transaction.View.ResolveObject(propRef.ObjectId);
            return new MigrationProperty(_controller, _transaction, reffObject, prop, _logger);
        }

        public IMigrationObject GetParentObject()
        {
            // Looks up the property that holds this property's holding object; an object with no
            // such holder gives null.
            PropertyReference parent = _transaction.View.ResolveParent(_parentObject.Id);
            if (parent == null)
            {
                return null;
            }

            IProperty parentProperty = _transaction.View.ResolveProperty(parent);

            if (parentProperty == null)
            {
                return null;
            }

            // The holding object's type name is taken from the value type of the property that
            // holds it.
            return new MigrationObject(_controller, _transaction, parentProperty.Value.ValueType.Name, _parentObject, _logger);
        }

        /// <summary>
        /// Applies only to property references. If the referenced property belongs to an object
        /// whose type name ends in "_template", that property is also removed from the template, so
        /// "GtfModel_template" matches and "GtfModel_template_instance" does not.
        /// </summary>
        public void RemovePropertyFromTemplateInterface()
        {
            if (!IsPropertyReference())
            {
                return;
            }

            IMigrationProperty prop = GetReferencedProperty();
            if (prop == null)
            {
                return;
            }

            IMigrationObject parentProp = prop.GetParentObject();
            if (parentProp != null && parentProp.TypeName.EndsWith("_template"))
            {
                parentProp.RemoveProperty(prop.Name);
            }
        }

        public void RenameProperty(string name)
        {
            try
            {
                string previousName = _property.Name;
                // Keeps the same id and value and changes only the name.
                _transaction.EditPropertyById(_parentObject.Id, _property.Id, name, _property.Value);
                _logger.LogPropertyNameChanged(_parentObject, _property, previousName);
            }
            catch (ArgumentException)
            {
                _logger.LogErrorObjectWithIdHasNoProperty(_parentObject, _property);
                // Rethrown after logging so the calling step still sees the failure.
                throw;
            }
        }

        public void SetValue(IValue newValue)
        {
            try
            {
                _transaction.EditPropertyById(_parentObject.Id, _property.Id, _property.Name, newValue);
                // The parent logged here can be null when the holding object has no holder.
                IMigrationObject parentObject = GetParentObject();
                _logger.LogPropertySetValue(parentObject, _property);
            }
            catch (ArgumentException)
            {
                _logger.LogErrorObjectWithIdHasNoProperty(_parentObject, _property);
                throw;
            }
        }

        public void SetValue(int value)
        {
            // Keeps the existing value type, so only the number changes.
            IntValue intValue = new IntValue(value, _property.Value.ValueType);
            SetValue(intValue);
        }

        public bool ValueTypeNameEquals(string expectedTypeName)
        {
            return string.Equals(ValueTypeName, expectedTypeName);
        }

        public bool ValueTypeNameContains(string typeName)
        {
            // A substring test that is false for a null or empty type name.
            return !string.IsNullOrEmpty(ValueTypeName) && ValueTypeName.Contains(typeName);
        }

        public T Value<T>() where T : IValue
        {
            if (_property.Value is T value)
            {
                return value;
            }

            // A value of another type gives default(T), which is null for reference types, instead
            // of throwing.
            return default(T);
        }

        public void RenameValueType(string newObjectTypeName)
        {
            string previousValueTypeName = _property.Value.ValueType.Name;
            RenameType(ValueType, new Persistence.Load.DynamicTypes.DefaultTypeLoader(newObjectTypeName));

            // The rename is checked by comparing names afterwards; a mismatch logs an error and
            // returns without throwing.
            if (!_property.Value.ValueType.Name.Equals(newObjectTypeName))
            {
                _logger.LogErrorUnableToRenameValueType(_property);
                return;
            }

            _logger.LogPropertyChangeValueType(_parentObject, _property, previousValueTypeName);
        }

        public void RenamePropertyReferenceType(string valueTypeName)
        {
            string previousValueTypeName = _property.Value.ValueType.Name;
            Persistence.Load.DynamicTypes.IDynamicTypeLoader typeCreator = CreateReferencedPropertyTypeLoader(valueTypeName);
            RenameType(ValueType, typeCreator);

            // Expected result: for "int", "propref(int)".
            if (!_property.Value.ValueType.Name.Equals("propref(" + valueTypeName + ")"))
            {
                _logger.LogErrorUnableToRenameValueType(_property);
                return;
            }

            _logger.LogPropertyChangeValueType(_parentObject, _property, previousValueTypeName);
        }

        public void RenameObjectReferenceType(string valueTypeName)
        {
            string previousValueTypeName = _property.Value.ValueType.Name;
            Persistence.Load.DynamicTypes.IDynamicTypeLoader typeCreator = CreateNewReferencedTypeLoader(valueTypeName);
            RenameType(ValueType, typeCreator);

            // Expected name is "objectref(" plus the renamed target plus ")", with the target
            // stripped from valueTypeName in the same way CreateNewReferencedTypeLoader does it.
            if (!_property.Value.ValueType.Name.Equals("objectref(" + From61.RenameTypeConstants.NewConditionalStateName(GetReferencedTypeName(valueTypeName)) + ")"))
            {
                _logger.LogErrorUnableToRenameValueType(_property);
                return;
            }

            _logger.LogPropertyChangeValueType(_parentObject, _property, previousValueTypeName);
        }

        public IMigrationObject ConvertToObject(IValueType valueType)
        {
            // A fresh id, so the new object cannot collide with an existing one.
            ObjectId objectId = new ObjectId();
            IMigrationObject obj = ConvertToObject(objectId, valueType);
            _logger.LogConvertPropertyToObject(_parentObject, _property);
            return obj;
        }

        public IMigrationObject ConvertToObject(ObjectId objectId, IValueType valueType)
        {
            try
            {
                // A reference type is replaced by a plain loading type of the same name, so the
                // new object is created with that type rather than as a reference.
                IValueType nonRefType = ToNonRefValueType(valueType);
                IObject obj = _transaction.CreateObject(objectId, nonRefType);
                // Points this property at the new object. A failure inside SetValue is logged
                // there and then logged again here before it is rethrown.
                SetValue(new ObjectReferenceValue(obj.Id, nonRefType));
                return new MigrationObject(_controller, _transaction, nonRefType.Name, obj, _logger);
            }
            catch (ArgumentException)
            {
                _logger.LogErrorUnableToConvertPropertyToObject(_property);
                throw;
            }
        }

        private IValueType ToNonRefValueType(IValueType valueType)
        {
            if (!valueType.IsReference)
            {
                return valueType;
            }

            Persistence.Load.DynamicTypes.DefaultTypeLoader nonRef = new Persistence.Load.DynamicTypes.DefaultTypeLoader(valueType.Name);
            Persistence.Load.LoadingType nonRefType = new Persistence.Load.LoadingType(nonRef, false);
            return nonRefType;
        }

        public bool IsReferenceToObjectReference(string objectTargetTypeName)
        {
            return ValueTypeNameEquals($"propref(objectref({objectTargetTypeName}))");
        }

        public string GetReferenceToObjectReferenceType()
        {
            // Example: "propref(objectref(button))" gives "button"; any other shape gives null.
            var result = System.Text.RegularExpressions.Regex.Match(ValueTypeName, @"propref\(objectref\(([^)]*)\)\)");
            if (result.Success)
            {
                return result.Groups[1].Value;
            }

            return null;
        }

        private Persistence.Load.DynamicTypes.IDynamicTypeLoader CreateNewReferencedTypeLoader(string typeName)
        {
            string referencedType = GetReferencedTypeName(typeName);
            string newReferencedType = From61.RenameTypeConstants.NewConditionalStateName(referencedType);
            return CreateObjectReferenceTypeLoader(newReferencedType);
        }

        private Persistence.Load.DynamicTypes.IDynamicTypeLoader CreateReferencedPropertyTypeLoader(string typeName)
        {
            Persistence.Load.DynamicTypes.IDynamicTypeLoader loader = new Persistence.Load.DynamicTypes.PropertyReferenceTypeCreator().CreateLoader();
            loader.SetArguments(new[] { new Persistence.Load.DynamicTypes.DefaultTypeLoader(typeName) });
            return loader;
        }

        private string GetReferencedTypeName(string typeName)
        {
            // Example: "objectref(state)" gives "state" and "state" is returned unchanged. The
            // group stops at the first ")", so "objectref(a(b))" gives "a(b".
            var result = System.Text.RegularExpressions.Regex.Match(typeName, @"objectref\(([^)]*)\)");
            if (!result.Success)
            {
                return typeName;
            }

            return result.Groups[1].Value;
        }

        private Persistence.Load.DynamicTypes.IDynamicTypeLoader CreateObjectReferenceTypeLoader(string propTypeName)
        {
            Persistence.Load.DynamicTypes.IDynamicTypeLoader loader = new Persistence.Load.DynamicTypes.ObjectReferenceTypeCreator().CreateLoader();
            loader.SetArguments(new[] { new Persistence.Load.DynamicTypes.DefaultTypeLoader(propTypeName) });
            return loader;
        }

        public ObjectId GetReferencedObjectId()
        {
            if (IsObjectReference())
            {
                // This cast is guarded by the IsObjectReference check above.
                return ((ObjectReferenceValue)_property.Value).Data.ObjectId;
            }

            return null;
        }
    }
}
