/*
 * Restructures a module into a namespace tree. A project is recognised by its first property being
 * named module. It gets seven properties moved up from its module child, and its module property
 * is renamed rootNamespace; if the child or that property is missing, the step stops there. Any
 * object typed module is then renamed namespace and receives an empty namespaces reference list at
 * index 1.
 */
namespace Jaldanex.Guide.Studio.Migration.From674
{
	using System.Collections.Immutable;
	using System.ComponentModel.Composition;
	using System.Linq;
	using ObjectDatabase.Reference;
	using ObjectDatabase.Value;
	using Persistence;
	using Persistence.Load;
	using Persistence.Load.DynamicTypes;
	using Jaldanex.Guide.Utilities;

	[Export(typeof(IMigrationStep))]
	public class AddNamespaceStructureStep : IOrderedMigrationStep
	{
		private const int NAMESPACES_PROPERTY_INDEX = 1;

		public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion674;

		public int Order => MigrationStepOrder.ADD_NAMESPACE_STRUCTURE;

		public void Migrate(IMigrationObject migrationObj)
		{
			if (IsProject(migrationObj))
			{
				// The moves happen before the rename check, so if the module property is missing,
				// the properties have already been moved when the step returns.
				if (!MoveProperties(migrationObj))
				{
					return;
				}

				if (!RenameModuleProperty(migrationObj))
				{
					return;
				}
			}

			// This is a separate if, not an else, so within one call an object can be handled
			// first as a project and then, if its type is module, as a module.
			if (IsModule(migrationObj))
			{
				migrationObj.RenameType("namespace");
				AddNamespacesProperty(migrationObj);
			}
		}

		private void AddNamespacesProperty(IMigrationObject namespaceObject)
		{
			var objectType = new LoadingType(new DefaultTypeLoader("namespaces"), false);
			namespaceObject.InsertProperty(NAMESPACES_PROPERTY_INDEX, "namespaces",
				new ObjectReferenceListValue(ImmutableList<ObjectReference>.Empty, objectType));
		}

		private static bool RenameModuleProperty(IMigrationObject migrationObj)
		{
			var moduleProperty = migrationObj.FindProperty("module");
			if (moduleProperty == null)
			{
				return false;
			}

			moduleProperty.RenameProperty("rootNamespace");
			return true;
		}

		private static bool MoveProperties(IMigrationObject migrationObj)
		{
			var moduleObj = migrationObj.GetChildByName("module");
			if (moduleObj == null)
			{
				return false;
			}

			moduleObj.MoveProperty("contexts", migrationObj);
			moduleObj.MoveProperty("languages", migrationObj);
			moduleObj.MoveProperty("skins", migrationObj);
			moduleObj.MoveProperty("event_groups", migrationObj);
			moduleObj.MoveProperty("profiles", migrationObj);
			moduleObj.MoveProperty("editModeConfigurationProfile", migrationObj);
			moduleObj.MoveProperty("simulationModeConfigurationProfile", migrationObj);
			return true;
		}

		private bool IsModule(IMigrationObject migrationObj)
		{
			return migrationObj.TypeNameEquals("module");
		}

		private bool IsProject(IMigrationObject migrationObj)
		{
			var properties = migrationObj.GetProperties();
			var propertyList = properties.ToList();
			// An object with no properties is not a project; the ListUtils.IsEmpty check guards
			// the access at index 0.
			var isProject = !ListUtils.IsEmpty(propertyList) && propertyList[0].Name.Equals("module");

			return isProject;
		}
	}
}
