/*
 * For objects whose type name is exactly language, removes the identifier property; objects of any
 * other type return untouched.
 */
namespace Jaldanex.Guide.Studio.Migration.From60
{
	using System.ComponentModel.Composition;
	using Persistence;
	using Jaldanex.Guide.Utilities;

	/// <summary>
	/// Removes language's 'identifier'
	/// </summary>
	[Export(typeof(IMigrationStep))]
	public class RemoveIdentifierFieldInLanguageMigrationStep : IMigrationStep
	{
		public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion60;

		public void Migrate(IMigrationObject migrationObj)
		{
			if (!migrationObj.TypeNameEquals("language"))
			{
				return;
			}

			migrationObj.RemoveProperty("identifier");
		}
	}
}
