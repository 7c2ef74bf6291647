/*
 * Repairs language-dependent resource items whose value reference points at no existing object by
 * creating the missing resource object under that reference. The object's exact type name selects
 * a strategy from _typedMigrationSteps. Single-item types repair their value property. List-item
 * types repair each property of the list object their value references. A font, image or model3d
 * factory then fills the new object: a file property for each kind, plus a size property for
 * fonts. Items whose references already resolve are left unchanged.
 */
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;
using Jaldanex.Guide.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Migration.From62
{
    [Export(typeof(IMigrationStep))]
    internal class FixBrokenLanguageDependentResourceStep : IMigrationStep
    {
        #region static data

        // DP-ResourceItemType(template)-ObjectType
        private const string DpItemImageType =        "language_imagelistitem";
        private const string DpItemModel3DType =      "language_model3dlistitem";
        private const string DpItemFontType =         "language_fontlistitem";
        private const string DpItemImageResourceType = "language_imageitem";
        private const string DpItemModel3DResourceType = "language_model3ditem";
        private const string DpItemFontResourceType = "language_fontitem";

        private const string ValuePropertyName = "value";

        #endregion static data

        /// <summary>
        /// Keys are exact type names. Each value binds the single-item or list handler to the
        /// matching resource factory.
        /// </summary>
        private readonly IDictionary<string, Action<IMigrationObject>> _typedMigrationSteps;

        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion62;

        public FixBrokenLanguageDependentResourceStep()
        {
            _typedMigrationSteps = new Dictionary<string, Action<IMigrationObject>>
            {
                [DpItemFontResourceType] = obj => MigrateLanguageItemResource(obj, CreateFontResource),
                [DpItemImageResourceType] = obj => MigrateLanguageItemResource(obj, CreateImageResource),
                [DpItemModel3DResourceType] = obj => MigrateLanguageItemResource(obj, CreateModel3DResource),
                [DpItemFontType] = obj => MigrateLanguageItemListResource(obj, CreateFontResource),
                [DpItemImageType] = obj => MigrateLanguageItemListResource(obj, CreateImageResource),
                [DpItemModel3DType] = obj => MigrateLanguageItemListResource(obj, CreateModel3DResource),
            };
        }

        public void Migrate(IMigrationObject migrationObj)
        {
            // The check is needed because Dictionary.TryGetValue throws on a null key.
            if (migrationObj.TypeName == null)
            {
                return;
            }

            if (!_typedMigrationSteps.TryGetValue(migrationObj.TypeName, out var strategy))
            {
                return;
            }

            strategy(migrationObj);
        }

        /// <summary>
        /// Only entries whose referenced object cannot be found are rebuilt. Entries that resolve
        /// are skipped, and a missing value property or list object ends the step.
        /// </summary>
        private void MigrateLanguageItemListResource(IMigrationObject migrationObj, Action<IMigrationProperty> createResource)
        {
            var itemProperty = migrationObj.FindProperty(ValuePropertyName);

            if (itemProperty == null)
            {
                return;
            }

            var itemObject = itemProperty.GetReferencedObject();

            if (itemObject == null)
            {
                return;
            }

            foreach (var itemListItem in itemObject.GetProperties())
            {
                var itemItem = itemListItem.GetReferencedObject();

                if (itemItem != null)
                {
                    continue;
                }

                createResource(itemListItem);
            }
        }

        /// <summary>
        /// A value whose referenced object exists is kept. Only a dangling reference gets a new
        /// resource.
        /// </summary>
        private void MigrateLanguageItemResource(IMigrationObject migrationObj, Action<IMigrationProperty> createResource)
        {
            var valueProperty = migrationObj.FindProperty(ValuePropertyName);

            if (valueProperty == null)
            {
                return;
            }

            var objectIdValueRef = valueProperty.GetReferencedObject();

            if (objectIdValueRef != null)
            {
                return;
            }

            createResource(valueProperty);
        }

        private void CreateImageResource(IMigrationProperty property)
        {
            var obj = CreateEmptyResource(property);
            AddFileProperty(obj, string.Empty);
        }

        /// <summary>
        /// Fonts take their file and size defaults from DefaultValues63. Image and 3D model
        /// resources get an empty file name.
        /// </summary>
        private void CreateFontResource(IMigrationProperty property)
        {
            var obj = CreateEmptyResource(property);
            AddFileProperty(obj, DefaultValues63.DEFAULT_FONT_FILE);
            AddSizeProperty(obj, DefaultValues63.DEFAULT_FONT_SIZE);
        }

        private void CreateModel3DResource(IMigrationProperty property)
        {
            var obj = CreateEmptyResource(property);
            AddFileProperty(obj, string.Empty);
        }

        /// <summary>
        /// The new object is created for the id the property already refers to, so the existing
        /// reference becomes valid without being rewritten. The object is typed with the property's
        /// value type.
        /// </summary>
        private IMigrationObject CreateEmptyResource(IMigrationProperty migrationProperty)
        {
            ObjectId referencedObjectId = migrationProperty.GetReferencedObjectId();

            IValueType listItemType = migrationProperty.ValueType;

            return migrationProperty.ConvertToObject(referencedObjectId, listItemType);
        }

        /// <summary>
        /// The property is created with a value type named file, and RenameValueType sets the same
        /// name on the added property.
        /// </summary>
        private void AddFileProperty(IMigrationObject migrationObject, string value)
        {
            var stringType = new LoadingType(new DefaultTypeLoader("file"));

            migrationObject.AddProperty("file", new StringValue(value, stringType))
              .RenameValueType("file");
        }

        private void AddSizeProperty(IMigrationObject migrationObject, int value)
        {
            var intType = new LoadingType(new DefaultTypeLoader("int"));
            migrationObject.AddProperty("size", new IntValue(value, intType))
              .RenameValueType("int");
        }
    }
}
