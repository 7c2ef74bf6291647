/*
 * Filters trigger_list objects so they no longer point at 3D model values. Both the dp_items
 * object-reference list and the properties property-reference list are rebuilt inside separate
 * special transactions. Each entry is resolved through the transaction's view and is kept only if
 * it resolves to a property whose value type is not a 3D model type. Entries that cannot be
 * resolved are dropped as well.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration.From631.Replace3DModel
{
    /// <summary>
    /// A <see cref="IMigrationStep"/> responsible for removing all triggers pointing to a 3d model.
    /// </summary>
    [Export(typeof(IMigrationStep))]
    public class Remove3DModelTriggersStep : IMigrationStep
    {
        /// <summary>
        /// The type names are copied into a set once per step instance, so each per-entry type
        /// check is a hash lookup.
        /// </summary>
        private readonly ISet<string> _model3dTypes =
            new HashSet<string>(TypeNames631.Model3DTypes);
        
        /// <inheritdoc/>
        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion631;

        /// <summary>
        /// Removes triggers pointing to a 3D model from all the trigger lists.
        /// </summary>
        public void Migrate(IMigrationObject migrationObj)
        {
            if (IsTriggerList(migrationObj))
            {
                MigrateTriggerList(migrationObj);
            }
        }

        private bool IsTriggerList(IMigrationObject migrationObj)
        {
            return migrationObj.TypeNameEquals("trigger_list");
        }
        
        private void MigrateTriggerList(IMigrationObject migrationObject)
        {
            IMigrationProperty datapoolItemsReferences = migrationObject.FindProperty("dp_items");
            IMigrationProperty propertyReferences = migrationObject.FindProperty("properties");
            
            // Each list is rewritten in its own ExecuteSpecial call, and the filter resolves
            // references through that call's transaction view.
            migrationObject.ExecuteSpecial(transaction =>
            {
                RemoveTrigger<ObjectReferenceListValue, ObjectReference>(
                    transaction,
                    datapoolItemsReferences,
                    (i, t) => IsValidTrigger(i, t),
                    CreateObjectReferenceListValue);
            });

            migrationObject.ExecuteSpecial(transaction =>
            {
                RemoveTrigger<PropertyReferenceListValue, PropertyReference>(
                    transaction,
                    propertyReferences,
                    (i, t) => IsValidTrigger(i, t),
                    CreatePropertyReferenceListValue);
            });
        }

        /// <summary>
        /// The method is generic over the list value type so both reference lists share one filter.
        /// TValue must wrap an ImmutableList of TListItem, and createValue rebuilds a value of the
        /// same kind from the filtered items.
        /// </summary>
        private void RemoveTrigger<TValue, TListItem>(
            ITransaction transaction,
            IMigrationProperty property,
            System.Func<TListItem, ITransaction, bool> checkTrigger,
            System.Func<System.Collections.Immutable.ImmutableList<TListItem>, IValue, IValue> createValue) where TValue: AbstractValue<System.Collections.Immutable.ImmutableList<TListItem>>
        {
            var refList = property.Value<TValue>();
            var validTriggers = refList.Data
                .Where(i => checkTrigger(i, transaction))
                .ToImmutableList();
            // The old value is passed in so the replacement keeps its value type while only the
            // data changes. For example, a three-item list with one reference to a 3D model
            // property becomes a two-item list of the same type.
            var newValue = createValue(validTriggers, refList);
            property.SetValue(newValue);
        }

        private IValue CreatePropertyReferenceListValue(System.Collections.Immutable.ImmutableList<PropertyReference> newData, IValue oldValue)
        {
            return new PropertyReferenceListValue(newData, oldValue.ValueType);
        }
        
        private IValue CreateObjectReferenceListValue(System.Collections.Immutable.ImmutableList<ObjectReference> newData, IValue oldValue)
        {
            return new ObjectReferenceListValue(newData, oldValue.ValueType);
        }

        private bool IsValidTrigger(ObjectReference objectReference, ITransaction transaction)
        {
            // An object reference from dp_items is mapped to the property that holds the object,
            // so both list kinds go through the same property check.
            PropertyReference propRef = transaction.View.ResolveParent(objectReference);
            return IsValidTrigger(propRef, transaction);
        }

        private bool IsValidTrigger(PropertyReference propertyReference, ITransaction transaction)
        {
            IProperty propertyToCheck = transaction.View.ResolveProperty(propertyReference);

            // A reference that resolves to no property is treated as invalid and removed from the
            // list.
            if (propertyToCheck == null)
            {
                return false;
            }

            return !Is3DModelObject(propertyToCheck.Value.ValueType);
        }

        private bool Is3DModelObject(IValueType type)
        {
            return _model3dTypes.Contains(type.Name);
        }
    }
}
