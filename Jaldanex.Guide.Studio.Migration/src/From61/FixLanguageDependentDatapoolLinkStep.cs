/*
 * Turns language-dependent datapool items back into plain links when their value is only a link to
 * another datapool item, and resets their mode from static-language (4) to dynamic (0). It works
 * in two phases over the same step instance. When a module object is migrated, the ids of the
 * children of its dp_items object go into _allItems. Later objects whose id is in that set are
 * treated as datapool items and rewritten. A datapool item seen before its module is not in the
 * set yet and is left alone. FinalizeMigration empties the set after the run.
 */
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Utilities;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace Jaldanex.Guide.Studio.Migration.From61
{
    [Export(typeof(IMigrationStep))]
    public class FixLanguageDependentDatapoolLinkStep : IFinalMigrationStep
    {
        private const string DP_ITEM_MODE_MEMBER = "dp_item_mode_member";
        internal const int DP_ITEM_MODE_DYNAMIC = 0;
        internal const int DP_ITEM_MODE_STATIC_LANGUAGE = 4;

        private const string TYPE_NAME_MODULE = "module";
        private const string TYPE_NAME_ELEMENT_REFERENCE = "_element_reference";
        private const string TYPE_NAME_LANGUAGE = "language_";
        private const string PROPERTY_NAME_DP_ITEMS = "dp_items";
        private const string PROPERTY_NAME_LIST = "list";
        private const string PROPERTY_NAME_VALUE = "value";
        private const string PROPERTY_NAME_VALUES = "values";

        /// <summary>
        /// Ids of every datapool item collected so far from modules. It is shared across Migrate
        /// calls and is the only test for whether an object counts as a datapool item.
        /// </summary>
        private readonly HashSet<ObjectId> _allItems = new HashSet<ObjectId>();

        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion61;

        /// <summary>
        /// Clearing here keeps ids from one migration run from being taken as datapool items in the
        /// next.
        /// </summary>
        public void FinalizeMigration() => _allItems.Clear();

        public void Migrate(IMigrationObject migrationObj)
        {
            // A module is only collected from and never rewritten itself. The early return keeps a
            // module from also being tested as a datapool item.
            if (IsModule(migrationObj))
            {
                CollectDpItems(migrationObj);
                return;
            }

            if (IsDatapoolItem(migrationObj))
            {
                MigrateDatapoolItem(migrationObj);
            }
        }

        private static bool IsModule(IMigrationObject migrationObj)
        {
            return migrationObj != null && migrationObj.TypeNameEquals(TYPE_NAME_MODULE);
        }

        /// <summary>
        /// Returns false when the object or its dp_item_mode_member property is missing, so items
        /// without a mode are skipped.
        /// </summary>
        private static bool HasLanguageSupport(IMigrationObject datapoolItemObj)
        {
            if (datapoolItemObj == null)
            {
                return false;
            }

            var dpItemModeProperty = datapoolItemObj.FindProperty(DP_ITEM_MODE_MEMBER);

            if (dpItemModeProperty == null)
            {
                return false;
            }

            var mode = dpItemModeProperty.Value<IntValue>().Data;
            return mode == DP_ITEM_MODE_STATIC_LANGUAGE;
        }

        private static void ResetLanguageSupport(IMigrationObject datapoolItemObj)
        {
            if (datapoolItemObj == null)
            {
                return;
            }

            var dpItemModeProperty = datapoolItemObj.FindProperty(DP_ITEM_MODE_MEMBER);

            if (dpItemModeProperty == null)
            {
                return;
            }

            dpItemModeProperty.SetValue(DP_ITEM_MODE_DYNAMIC);
        }

        /// <summary>
        /// Example: an item has mode 4, and its value is a language_ reference. That reference
        /// leads through values to a container whose first child has a value referencing datapool
        /// item D. The item's value is replaced with the reference to D, its value type is renamed
        /// to that child's value type, and its mode becomes 0.
        /// </summary>
        private void MigrateDatapoolItem(IMigrationObject datapoolItemObj)
        {
            if (datapoolItemObj == null)
            {
                return;
            }

            if (!HasLanguageSupport(datapoolItemObj))
            {
                return;
            }

            var valueProperty = datapoolItemObj.FindProperty(PROPERTY_NAME_VALUE);

            if (valueProperty == null)
            {
                return;
            }

            // The value already points straight at a datapool item or a datapool list element, so
            // only the mode needs resetting and the value stays as it is.
            if (IsShortFormatLinkProperty(valueProperty))
            {
                ResetLanguageSupport(datapoolItemObj);
                return;
            }

            var valueDefaultLanguageProperty = GetLanguageDefaultValue(valueProperty);

            if (valueDefaultLanguageProperty == null)
            {
                return;
            }

            // When the default-language value is anything other than a link, the item keeps its
            // language support and its value unchanged.
            if (!IsShortFormatLinkProperty(valueDefaultLanguageProperty))
            {
                return;
            }

            // The type is renamed after the value is copied, so the property ends up with both the
            // reference and the type name of the default-language entry.
            valueProperty.SetValue(valueDefaultLanguageProperty.Value<ObjectReferenceValue>());
            valueProperty.RenameValueType(valueDefaultLanguageProperty.ValueType.Name);
            ResetLanguageSupport(datapoolItemObj);
        }

        private bool IsShortFormatLinkProperty(IMigrationProperty valueProperty)
        {
            return IsDatapoolItemLinkProperty(valueProperty) || IsDatapoolItemListElementLinkProperty(valueProperty);
        }

        /// <summary>
        /// Only object references are followed, and the target counts only if its id was collected
        /// from a module's dp_items.
        /// </summary>
        private bool IsDatapoolItemLinkProperty(IMigrationProperty property)
        {
            if (property == null || !property.IsObjectReference())
            {
                return false;
            }

            var valueReferencedObject = property.GetReferencedObject();
            return IsDatapoolItem(valueReferencedObject);
        }

        /// <summary>
        /// Matches value types whose name contains _element_reference. It is a link when the
        /// referenced object's list property in turn references a datapool item.
        /// </summary>
        private bool IsDatapoolItemListElementLinkProperty(IMigrationProperty property)
        {
            if (property == null || !property.ValueTypeNameContains(TYPE_NAME_ELEMENT_REFERENCE))
            {
                return false;
            }

            var referencedObject = property.GetReferencedObject();
            if (referencedObject == null)
            {
                return false;
            }

            var listProperty = referencedObject.FindProperty(PROPERTY_NAME_LIST);
            return IsDatapoolItemLinkProperty(listProperty);
        }

        /// <summary>
        /// Follows property, then referenced object, then its values property, then that property's
        /// referenced object, then its first child, then that child's value property. It returns
        /// null at the first missing link or when there are no children. The first child is taken
        /// as the default language.
        /// </summary>
        private IMigrationProperty GetLanguageDefaultValue(IMigrationProperty property)
        {
            if (property == null || !property.ValueTypeNameContains(TYPE_NAME_LANGUAGE))
            {
                return null;
            }

            var referencedObject = property.GetReferencedObject();
            if (referencedObject == null)
            {
                return null;
            }

            var referencedObjectValues = referencedObject.FindProperty(PROPERTY_NAME_VALUES);
            if (referencedObjectValues == null)
            {
                return null;
            }

            var referenceObjectWithValues = referencedObjectValues.GetReferencedObject();

            if (referenceObjectWithValues == null)
            {
                return null;
            }

            var firstElement = referenceObjectWithValues.GetChildren()
                .FirstOrDefault();

            if (firstElement == null)
            {
                return null;
            }

            return firstElement.FindProperty(PROPERTY_NAME_VALUE);
        }

        /// <summary>
        /// Only direct children of the object referenced by dp_items are recorded. Adding an id
        /// that is already in the set changes nothing.
        /// </summary>
        private void CollectDpItems(IMigrationObject moduleObj)
        {
            if (moduleObj == null)
            {
                return;
            }

            var dpItemModeProperty = moduleObj.FindProperty(PROPERTY_NAME_DP_ITEMS);
            if (dpItemModeProperty == null)
            {
                return;
            }

            var dpItemModeReferenceObject = dpItemModeProperty.GetReferencedObject();
            if (dpItemModeReferenceObject == null)
            {
                return;
            }

            var moduleItems = dpItemModeReferenceObject.GetChildren();

            foreach (var dpItem in moduleItems)
            {
                _allItems.Add(dpItem.Id);
            }
        }

        private bool IsDatapoolItem(IMigrationObject migrationObj)
        {
            return migrationObj != null && _allItems.Contains(migrationObj.Id);
        }
    }
}
