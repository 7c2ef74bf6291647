/*
 * On feature_list objects only, asks RemovePropertiesByType to drop the properties whose type is
 * ToggleButton; other object types are skipped.
 */
namespace Jaldanex.Guide.Studio.Migration.From60
{
	using System.ComponentModel.Composition;
	using Persistence;
	using Jaldanex.Guide.Utilities;

	/// <summary>
	/// Removes 'ToggleButton' features
	/// </summary>
	[Export(typeof(IMigrationStep))]
	public class RemoveToggleButtonMigrationStep : IMigrationStep
	{
		public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion60;

		public void Migrate(IMigrationObject migrationObj)
		{
			if (!migrationObj.TypeNameEquals("feature_list"))
			{
				return;
			}

			migrationObj.RemovePropertiesByType("ToggleButton");
		}
	}
}
