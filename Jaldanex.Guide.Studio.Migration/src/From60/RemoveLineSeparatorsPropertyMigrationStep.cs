namespace Jaldanex.Guide.Studio.Migration.From60
{
	using System.ComponentModel.Composition;
	using Persistence;
	using Jaldanex.Guide.Utilities;

	/// <summary>
	/// 'lineSeparators' are not supported anymore so simply remove the property
	/// </summary>
	[Export(typeof(IMigrationStep))]
	public class RemoveLineSeparatorsPropertyMigrationStep : IMigrationStep
	{
		public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion60;

		public void Migrate(IMigrationObject migrationObj)
		{
			if (!migrationObj.TypeNameEquals("MultiLine"))
			{
				return;
			}

			migrationObj.RemoveProperty("lineSeparators");
		}
	}
}
