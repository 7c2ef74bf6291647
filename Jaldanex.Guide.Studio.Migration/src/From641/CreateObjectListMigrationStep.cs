/*
 * Turns objects of the five mapped types into list objects. Every existing property is removed,
 * and their object references are gathered, in their original order, into one new items property.
 * Its ObjectReferenceListValue carries the mapped list type. All edits run in one transaction
 * through ExecuteSpecial, and each removal and the final addition are reported to the injected
 * logger.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration.From641
{
    [Export(typeof(IMigrationStep))]
    internal class CreateObjectListMigrationStep : IMigrationStep
    {
        private readonly IMigrationLogger _logger;

        /// <summary>
        /// Maps the object's type name to the type of the new items value, e.g. events becomes
        /// event_list; types not in the map are left unchanged.
        /// </summary>
        private readonly IDictionary<string, string> _typesToMigrate;

        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion641;

        [ImportingConstructor]
        public CreateObjectListMigrationStep(IMigrationLogger logger)
        {
            _logger = logger;
            _typesToMigrate = new Dictionary<string, string>
            {
                { "dp_items", "dp_item_list" },
                { "contexts", "context_list" },
                { "languages", "language_list" },
                { "events", "event_list" },
                { "event_groups", "event_group_list" }
            };
        }

        public void Migrate(IMigrationObject migrationObj)
        {
            var typeName = migrationObj.TypeName;
            if (typeName == null)
            {
                // Objects without a type name are skipped before the lookup, since a Dictionary
                // throws on a null key.
                return;
            }

            if (_typesToMigrate.TryGetValue(typeName, out var listType))
            {
                migrationObj.ExecuteSpecial(tx => Migrate(tx, migrationObj, listType));
            }
        }

        private void Migrate(ITransaction tx, IMigrationObject migrationObject, string listType)
        {
            var children = RemoveProperties(tx, migrationObject);

            AddItemsProperty(tx, migrationObject, listType, children);
        }

        /// <summary>
        /// Walks from the last property to the first, so removing index i never shifts an index
        /// still to be visited. children[i] keeps each property's original position, so the result
        /// follows the original property order.
        /// </summary>
        private IReadOnlyList<ObjectReference> RemoveProperties(ITransaction tx, IMigrationObject migrationObject)
        {
            var objectId = migrationObject.Id;

            var obj = tx.View.ResolveObject(objectId);
            var objectPropertiesCount = obj.Properties.Count;

            var children = new ObjectReference[objectPropertiesCount];

            for (var i = objectPropertiesCount - 1; i >= 0; --i)
            {
                var property = obj.Properties[i];

                // Read before the removal, while the property is still at index i.
                children[i] = UpdateChildObject(tx, property.Value);

                tx.RemovePropertyByIndex(objectId, i);

                _logger.LogObjectRemoveProperty(migrationObject, property);
            }

            return children;
        }

        /// <summary>
        /// For a reference value, the referenced child is retyped to the reference's value type and
        /// its id is returned. Any other value becomes ObjectReference.NoObject, which still fills
        /// its slot in the items list.
        /// </summary>
        private ObjectReference UpdateChildObject(ITransaction tx, IValue value)
        {
            if (value is ObjectReferenceValue objectValue)
            {
                var child = (IObjectExchangeable)tx.View.ResolveObject(objectValue.Data);

                child.ChangeValueType(objectValue.ValueType);

                return objectValue.Data;
            }

            return ObjectReference.NoObject;
        }

        private void AddItemsProperty(ITransaction tx, IMigrationObject migrationObject, string listType,
            IReadOnlyList<ObjectReference> children)
        {
            var loadingType = CreateType(listType);

            var newValue = new ObjectReferenceListValue(children.ToImmutableList(), loadingType);

            var property = tx.AddProperty(migrationObject.Id, "items", newValue);

            _logger.LogObjectAddProperty(migrationObject, property);
        }

        private IValueType CreateType(string name)
        {
            var typeLoader = new DefaultTypeLoader(name);

            var loadingType = new LoadingType(typeLoader);

            return loadingType;
        }
    }
}
