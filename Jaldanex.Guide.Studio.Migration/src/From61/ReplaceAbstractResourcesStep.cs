/*
 * Turns the abstract image, font and model3d types into resource types. A matching object gets
 * _resource appended to its type name and a file property inserted at index 0; a font also gets a
 * size property of 30 at index 1. Every object, matching or not, then has its properties that
 * reference one of those three types retargeted to the _resource variant.
 */
namespace Jaldanex.Guide.Studio.Migration.From61
{
	using System.ComponentModel.Composition;
	using ObjectDatabase.Value;
	using Persistence;
	using Persistence.Load;
	using Persistence.Load.DynamicTypes;

	[Export(typeof(IMigrationStep))]
	public class ReplaceAbstractResourcesStep : IMigrationStep
	{
		internal const string MODEL3D_TYPE = "model3d";
		internal const string FONT_TYPE = "font";
		internal const string IMAGE_TYPE = "image";

		internal const string RESOURCE_FILE_PROPERTY_NAME = "file";
		internal const string FONT_SIZE_PROPERTY_NAME = "size";
		internal const string NEW_RESOURCE_SUFFIX = "_resource";

		public Guide.Utilities.ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion61;

		public void Migrate(IMigrationObject migrationObject)
		{
			if (IsAbstractResource(migrationObject))
			{
				// The font check has to happen before RenameType, because after the rename the
				// name is font_resource and TypeNameEquals(font) would no longer match.
				var isFont = migrationObject.TypeNameEquals(FONT_TYPE);
				RenameType(migrationObject);
				AddFileProperty(migrationObject);
				if (isFont)
				{
					AddSizeProperty(migrationObject);
				}
			}

			ConvertPossiblePropertyObjectReferences(migrationObject);
		}

		private void ConvertPossiblePropertyObjectReferences(IMigrationObject migrationObject)
		{
			foreach (var property in migrationObject.GetProperties())
			{
				if (IsResourcePropertyReferenceOfTypeObjectReference(property))
				{
					var objecttType = property.GetReferenceToObjectReferenceType();
					// For example, a property that refers to image is retyped to image_resource,
					// which matches the objects renamed above.
					property.RenamePropertyReferenceType(objecttType + NEW_RESOURCE_SUFFIX);
				}
			}
		}

		private bool IsResourcePropertyReferenceOfTypeObjectReference(IMigrationProperty property)
		{
			return property.IsReferenceToObjectReference(FONT_TYPE) ||
				property.IsReferenceToObjectReference(IMAGE_TYPE) ||
				property.IsReferenceToObjectReference(MODEL3D_TYPE);
		}

		private void AddSizeProperty(IMigrationObject migrationObject)
		{
			var sizeType = new LoadingType(new DefaultTypeLoader(TypeNames61.INT), false);
			migrationObject.InsertProperty(1, FONT_SIZE_PROPERTY_NAME, new IntValue(30, sizeType));
		}

		private void AddFileProperty(IMigrationObject migrationObject)
		{
			var fileType = new LoadingType(new DefaultTypeLoader(RESOURCE_FILE_PROPERTY_NAME), false);
			// RenameValueType is called on the inserted property so that its value type name
			// becomes file.
			migrationObject
				.InsertProperty(0, RESOURCE_FILE_PROPERTY_NAME, new StringValue(string.Empty, fileType))
				.RenameValueType(RESOURCE_FILE_PROPERTY_NAME);
		}

		private void RenameType(IMigrationObject migrationObject)
		{
			migrationObject.RenameType(migrationObject.TypeName + NEW_RESOURCE_SUFFIX);
		}

		private bool IsAbstractResource(IMigrationObject migrationObject)
		{
			return
				migrationObject.TypeNameEquals(IMAGE_TYPE) ||
				migrationObject.TypeNameEquals(FONT_TYPE) ||
				migrationObject.TypeNameEquals(MODEL3D_TYPE);
		}
	}
}
