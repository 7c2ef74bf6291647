/*
 * Repairs datapool language item lists so that their entries match the languages held under the
 * module's "languages" child. Migrate is called once per object. When it sees a module, it caches
 * that module and its language objects. When it later sees an object whose type name matches the
 * item-list pattern, it deletes entries whose languageRef points to a language missing from the
 * cache, then clones the first remaining entry for each cached language not yet covered. The cache
 * is shared across calls, so a module has to be visited before its lists, and FinalizeMigration
 * clears the cache at the end of a run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;
using Jaldanex.Guide.Utilities;
using LanguageExt;

namespace Jaldanex.Guide.Studio.Migration.From631
{
    [Export(typeof(IMigrationStep))]
    public class RepairDatapoolLanguageItemStep : IFinalMigrationStep
    {
        private const string TYPE_NAME_MODULE = "module";
        private const string TYPE_NAME_MODULE_LANGUAGES = "languages";
        private const string PROPERTY_OBJ_REF = "objectref(language)";

        /// <summary>
        /// Requires "language_", then at least one character, then "itemlist".
        /// </summary>
        private const string LANGUAGE_ITEM_LIST_REGEX = "language_.+itemlist";

        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion631;

        /// <summary>
        /// Drops the cached module and languages so that lists met in a later run are not checked
        /// against this run's module.
        /// </summary>
        public void FinalizeMigration() => (_module, _languages) = (null, new List<IMigrationObject>());

        private readonly IMigrationLogger _logger;
        private IMigrationObject _module;
        /// <summary>
        /// Language objects found under the module's "languages" child. The list is empty until a
        /// module is seen, or when the module has no such child.
        /// </summary>
        private List<IMigrationObject> _languages;

        [ImportingConstructor]
        public RepairDatapoolLanguageItemStep([Import] IMigrationLogger logger)
        {
            _languages = new List<IMigrationObject>();
            _logger = logger;
        }

        public void Migrate(IMigrationObject migrationObj)
        {
            if (IsModule(migrationObj))
            {
                _module = migrationObj;
                // Replaces the cache rather than merging into it, so lists seen after a second
                // module are checked against that module's languages only.
                _languages = GetLanguages(_module);
            }

            // Not an else branch, so every object is tested against both conditions.
            if (IsDatapoolLanguageList(migrationObj))
            {
                // With an empty cache, every entry that has a languageRef is deleted below,
                // because no id can match; the logged error marks that case.
                LogErrorIfLanguagesAreMissing();

                DeleteNotSupportedLanguages(migrationObj);

                // The refreshed object, taken after the deletions, is the one the add step counts
                // entries in and clones from.
                migrationObj = migrationObj.Refresh();
                AddMissingLanguages(migrationObj);
            }
        }

        private void LogErrorIfLanguagesAreMissing()
        {
            if (_languages.Count == 0)
            {
                _logger.LogErrorMessage("Unable to find property '{0}'.", TYPE_NAME_MODULE_LANGUAGES);
            }
        }

        private void DeleteNotSupportedLanguages(IMigrationObject migrationObj)
        {
            // Copied into a list first, because entries are removed from this same parent while
            // the loop runs.
            List<IMigrationObject> languageItems = migrationObj.GetChildren().ToList();
            foreach (IMigrationObject lang in languageItems)
            {
                DeleteNotFoundLanguage(migrationObj, lang);
            }
        }

        private bool IsLanguageRefMember(IMigrationProperty property)
        {
            return property.Name.Equals("languageRef");
        }

        private bool IsRemovedLanguage(ObjectReferenceValue value)
        {
            // Example: module languages A and B, entry pointing at C, so the entry counts as
            // removed; an entry pointing at A is kept.
            return !_languages.Select(l => l.Id).Contains(value.Data.ObjectId);
        }

        private void DeleteNotFoundLanguage(IMigrationObject migrationObj, IMigrationObject languageListItem)
        {
            IEnumerable<IMigrationProperty> properties = languageListItem.GetProperties();
            // An entry without a property named "languageRef" gives None and is kept.
            Option<IMigrationProperty> langRef = Prelude.Optional(properties.FirstOrDefault(IsLanguageRefMember));
            Option<ObjectReferenceValue> value = langRef.Select(p => p.Value<ObjectReferenceValue>());
            value = value.Where(IsRemovedLanguage);
            value.IfSome(v => {
                // Arguments are passed as item then list, so RemoveProperty deletes from the list
                // the property that references this item.
                RemoveProperty(languageListItem, migrationObj);
                });
        }

        private void AddMissingLanguages(IMigrationObject migrationObj)
        {
            IEnumerable<ObjectId> languagesToAdd = GetLanguagesToAdd(migrationObj);

            // The first entry is the template for all new ones. A list left with no entries has
            // nothing to clone, so nothing is added.
            IMigrationObject defaultLanguageValue = GetChildLanguages(migrationObj).FirstOrDefault();
            if (defaultLanguageValue == null)
            {
                return;
            }
            foreach (ObjectId languageId in languagesToAdd)
            {
                AddLanguageValue(migrationObj, defaultLanguageValue, languageId);
            }
        }

        private void AddLanguageValue(IMigrationObject migrationObj, IMigrationObject defaultLanguageValue, ObjectId languageId)
        {
            // The new reference is typed by the template entry's own type name.
            IValueType propType = CreateType(defaultLanguageValue.TypeName);

            IMigrationObject missingLang = defaultLanguageValue.CloneMigrationObject(new ObjectDatabaseCopier());
            // The copy is attached to the list under a property named after the copy's id string,
            // so each added entry gets a distinct name.
            migrationObj.AddProperty(missingLang.Id.ToString(), new ObjectReferenceValue(missingLang.Id, propType));

            IMigrationProperty langRef = missingLang.FindProperty("languageRef");
            // Only the copy's language reference changes; it keeps the value type of the
            // template's languageRef.
            langRef.SetValue(new ObjectReferenceValue(languageId, langRef.ValueType));
        }

        private IValueType CreateType(string typeName)
        {
            return new LoadingType(new DefaultTypeLoader(typeName), false);
        }

        private IList<IMigrationObject> GetChildLanguages(IMigrationObject migrationObj)
        {
            return migrationObj.GetChildren().ToList();
        }

        private IEnumerable<ObjectId> GetLanguagesToAdd(IMigrationObject migrationObj)
        {
            IList<IMigrationObject> childLanguages = GetChildLanguages(migrationObj);
            // Each entry must have an "objectref(language)" child, otherwise First throws.
            // Example: module languages A, B and C with only A covered, so B and C are returned
            // and two clones are added.
            IEnumerable<ObjectId> languageRefIds = childLanguages.Select(cl => cl.GetChildren().First(f => f.TypeNameEquals(PROPERTY_OBJ_REF)).Id);
            return _languages.Select(l => l.Id).Except(languageRefIds);
        }

        private bool IsModule(IMigrationObject migrationObj)
        {
            return IsObjectOfType(migrationObj, TYPE_NAME_MODULE);
        }

        private List<IMigrationObject> GetLanguages(IMigrationObject module)
        {
            IEnumerable<IMigrationObject> children = module.GetChildren();
            // Only the first child typed "languages" is used.
            IMigrationObject languages = children.FirstOrDefault(mo => mo.TypeName == TYPE_NAME_MODULE_LANGUAGES);
            if (languages == null)
            {
                return new List<IMigrationObject>();
            }

            return languages.GetChildren().ToList();
        }

        private bool IsDatapoolLanguageList(IMigrationObject migrationObj)
        {
            // A null object is simply not treated as a list.
            return migrationObj != null && migrationObj.TypeNameMatches(LANGUAGE_ITEM_LIST_REGEX);
        }

        private bool IsObjectOfType(IMigrationObject migrationObject, string typeName)
        {
            return migrationObject != null && migrationObject.TypeNameEquals(typeName);
        }

        private void RemoveProperty(IMigrationObject migrationObj, IMigrationObject parent)
        {
            IEnumerable<IMigrationProperty> properties = parent.GetProperties();
            // Matched by the referenced object's id, so the item's property name does not need to
            // be known.
            IMigrationProperty child = properties.FirstOrDefault(p => p.GetReferencedObject().Id.Equals(migrationObj.Id));
            if (child != null)
            {
                parent.RemoveProperty(child.Name);
            }
        }
    }
}
