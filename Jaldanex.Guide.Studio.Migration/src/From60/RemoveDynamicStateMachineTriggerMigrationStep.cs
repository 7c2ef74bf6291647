namespace Jaldanex.Guide.Studio.Migration.From60
{
	using System.ComponentModel.Composition;
	using Persistence;
	using Jaldanex.Guide.Utilities;

	/// <summary>
	/// Dynamic state machine is no longer supported so migration step removes its activate and deactivate trigger properties
	/// </summary>
	[Export(typeof(IMigrationStep))]
	public class RemoveDynamicStateMachineTriggerMigrationStep : IMigrationStep
	{
		private const string ACTIVATE_TRIGGER = "activate_trigger";
		private const string DEACTIVATE_TRIGGER = "deactivate_trigger";
		private const string DYNAMIC_STATEMACHINE = "dynamic_statemachine";

		public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion60;

		public void Migrate(IMigrationObject migrationObj)
		{
			if (!migrationObj.TypeNameContains(DYNAMIC_STATEMACHINE))
			{
				return;
			}

			migrationObj.RemoveProperty(ACTIVATE_TRIGGER);
			migrationObj.RemoveProperty(DEACTIVATE_TRIGGER);
		}
	}
}
