/*
 * Moves the resources held in a module's resources property out into separate copies referenced
 * directly by model elements. When the module is migrated, each child of its resources object is
 * first run through RemoveUnsupported3DFiles and then stored by id in _resourceMap. The resources
 * property is then removed. For every object, including the module itself, properties that
 * reference a stored resource are pointed at a fresh clone. Resource list properties (fontlist,
 * imagelist, model3dlist) are rebuilt as objects holding clone references. Objects migrated before
 * their module find an empty map and keep their old references.
 */
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;
using Jaldanex.Guide.Utilities;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Migration.From61
{
    [Export(typeof(IMigrationStep))]
    public class MigrateResourcesToNewModelElements : IFinalMigrationStep
    {
        private const string OBJECT_NAME_MODULE = "module";
        private const string PROPERTY_NAME_RESOURCES = "resources";
        private const string TYPENAME_NAME_FONTLIST = "fontlist";
        private const string TYPENAME_NAME_IMAGELIST = "imagelist";
        private const string TYPENAME_NAME_MODEL3DLIST = "model3dlist";

        private readonly IObjectDatabaseCopier _copier;
        /// <summary>
        /// Maps an original resource id to its migration object. It lives across Migrate calls and
        /// is cleared in FinalizeMigration.
        /// </summary>
        private readonly Dictionary<ObjectId, IMigrationObject> _resourceMap = new Dictionary<ObjectId, IMigrationObject>();

        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion61;

        public void FinalizeMigration() => _resourceMap.Clear();

        [ImportingConstructor]
        public MigrateResourcesToNewModelElements(IObjectDatabaseCopier copier)
        {
            _copier = copier;
        }

        public void Migrate(IMigrationObject migrationObject)
        {
            // A module without a resources property returns right away, so its other properties
            // are not scanned either.
            if (migrationObject.TypeNameEquals(OBJECT_NAME_MODULE))
            {
                var resources = migrationObject.FindProperty(PROPERTY_NAME_RESOURCES);
                if (resources == null)
                {
                    return;
                }

                CollectResourceObjects(resources);
                // The property is removed only after the resource objects have been collected
                // through it.
                migrationObject.RemoveProperty(resources.Name);
            }

            // One property can be checked as both a single reference and a list, since the two
            // tests are independent.
            foreach (var property in migrationObject.GetProperties())
            {
                if (IsResourceReference(property))
                {
                    ProcessResourceReference(property);
                }

                if (IsResourceList(property))
                {
                    ProcessResourceList(property);
                }
            }
        }

        /// <summary>
        /// Converts the list property into an object typed with the list's value type and adds
        /// item_0, item_1 and so on. References whose ids are not in the map are skipped without
        /// using up an index. Example: old list [A, X, B], where only A and B were collected, gives
        /// item_0 for the clone of A and item_1 for the clone of B.
        /// </summary>
        private void ProcessResourceList(IMigrationProperty resourceListProperty)
        {
            var oldList = resourceListProperty.Value<ObjectReferenceListValue>();
            var newList = resourceListProperty.ConvertToObject(resourceListProperty.ValueType);

            var count = 0;
            foreach (var oldReference in oldList.Data)
            {
                var newReference = GetCloneReference(oldReference.ObjectId);
                if (newReference == null)
                {
                    continue;
                }

                newList.InsertProperty(count, $"item_{count}", newReference);
                ++count;
            }
        }

        private void ProcessResourceReference(IMigrationProperty property)
        {
            var newReference = GetCloneReference(property.GetReferencedObjectId());
            if (newReference == null)
            {
                return;
            }

            property.SetValue(newReference);
        }

        /// <summary>
        /// Returns null for ids that were not collected. Otherwise CloneObject is called on the
        /// stored resource at every lookup. The new reference is typed by the source resource's
        /// type name.
        /// </summary>
        private ObjectReferenceValue GetCloneReference(ObjectId objectId)
        {
            var foundSucessfull = _resourceMap.TryGetValue(objectId, out var sourceResourceObject);
            if (!foundSucessfull)
            {
                return null;
            }

            var copyId = sourceResourceObject.CloneObject(_copier);
            var dynamicTypeLoader = new DefaultTypeLoader(sourceResourceObject.TypeName);
            var loadingType = new LoadingType(dynamicTypeLoader);
            return new ObjectReferenceValue(new ObjectReference(copyId), loadingType);
        }

        private bool IsResourceList(IMigrationProperty property)
        {
            var typeName = property.ValueTypeName;

            // Exact, case-sensitive comparison against the three list type names.
            return typeName.Equals(TYPENAME_NAME_FONTLIST) ||
                typeName.Equals(TYPENAME_NAME_IMAGELIST) ||
                typeName.Equals(TYPENAME_NAME_MODEL3DLIST);
        }

        private bool IsResourceReference(IMigrationProperty property)
        {
            if (property.IsObjectReference())
            {
                var referenceId = property.GetReferencedObjectId();
                return _resourceMap.ContainsKey(referenceId);
            }

            return false;
        }

        /// <summary>
        /// Each resource gets the 3D-file clean-up before it is stored, so clones made later carry
        /// the cleaned file value. Dictionary.Add throws if two children share an id.
        /// </summary>
        private void CollectResourceObjects(IMigrationProperty resourcesProperty)
        {
            var resources = resourcesProperty.GetReferencedObject();
            var oldResourceModelObjects = resources.GetChildren();
            var unsupportedFileFormat3dModelMigrationStep = new RemoveUnsupported3DFiles();

            foreach (var resourceModelObject in oldResourceModelObjects)
            {
                unsupportedFileFormat3dModelMigrationStep.Migrate(resourceModelObject);
                _resourceMap.Add(resourceModelObject.Id, resourceModelObject);
            }
        }
    }
}
