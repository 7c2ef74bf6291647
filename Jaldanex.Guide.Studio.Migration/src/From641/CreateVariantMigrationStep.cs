/*
 * Handles two kinds of object. A module gets a new skins child list holding one skin named
 * Standard. An object whose type name matches language_.+item has its languageRef property renamed
 * to variantRef. Modules return early, so the rename never runs on them.
 */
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
    public class CreateVariantMigrationStep : IMigrationStep
    {
        private const string LANGUAGE_ITEM_REGEX = "language_.+item";
        /// <summary>
        /// Position in the module's property list where the skins reference is inserted, instead of
        /// being appended.
        /// </summary>
        private const int SKIN_INDEX = 6;
        private const string SKIN_NAME = "Standard";

        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion641;

        public void Migrate(IMigrationObject migrationObj)
        {
            if (IsModule(migrationObj))
            {
                migrationObj.ExecuteSpecial(t => AddSkins(migrationObj, t));
                return;
            }

            if (IsDatapoolLanguageItem(migrationObj))
            {
                RenameLanguageRef(migrationObj);
            }
        }

        private bool IsDatapoolLanguageItem(IMigrationObject migrationObj)
        {
            return migrationObj != null && migrationObj.TypeNameMatches(LANGUAGE_ITEM_REGEX);
        }

        private void RenameLanguageRef(IMigrationObject languageItem)
        {
            var languageRef = languageItem.FindProperty("languageRef");
            // Objects without a languageRef property are left unchanged.
            languageRef?.RenameProperty("variantRef");
        }

        private bool IsModule(IMigrationObject migrationObj)
        {
            return migrationObj.TypeNameEquals("module");
        }

        /// <summary>
        /// Builds three things inside the transaction, in this order. First the skin object. Next
        /// an object of type skins whose items property lists that one skin, with value type
        /// skin_list. Last a reference to that list, inserted on the module at SKIN_INDEX. The skin
        /// has to exist first because its id is stored in the list.
        /// </summary>
        private void AddSkins(IMigrationObject module, ITransaction transaction)
        {
            var defaultSkin = CreateDefaultSkin(transaction);

            var skinType = new LoadingType(new DefaultTypeLoader("skins"));
            var skinListType = new LoadingType(new DefaultTypeLoader("skin_list"));

            var skinList = transaction.CreateObject(skinType);

            transaction.AddProperty(skinList.Id, "items",
                new ObjectReferenceListValue(ImmutableList.Create(defaultSkin), skinListType));

            var skinListValue = new ObjectReferenceValue(new ObjectReference(skinList.Id), skinType);
            module.InsertProperty(SKIN_INDEX, "skins", skinListValue);
        }

        private ObjectReference CreateDefaultSkin(ITransaction transaction)
        {
            var skinType = new LoadingType(new DefaultTypeLoader("skin"));

            var skinObj = transaction.CreateObject(skinType);

            var stringType = new LoadingType(new DefaultTypeLoader("string"));

            transaction.AddProperty(skinObj.Id, "name",
                new StringValue(SKIN_NAME, stringType));

            return skinObj.Id;
        }
    }
}
