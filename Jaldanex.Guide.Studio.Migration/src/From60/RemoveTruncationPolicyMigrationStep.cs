namespace Jaldanex.Guide.Studio.Migration.From60
{
	using System.ComponentModel.Composition;
	using ObjectDatabase.Value;
	using Persistence;
	using Jaldanex.Guide.Utilities;

	/// <summary>
	/// If 'truncationPolicy' is set to a policy which is no longer supported, change
	/// it to a supported one
	/// </summary>
	[Export(typeof(IMigrationStep))]
	public class RemoveTruncationPolicyMigrationStep : IMigrationStep
	{
		private const string TEXT_TRUNCATION = "TextTruncation";
		private const string TRUNCATION_POLICY_PROPERTY = "truncationPolicy";

		public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion60;

		public void Migrate(IMigrationObject migrationObj)
		{
			if (!migrationObj.TypeNameEquals(TEXT_TRUNCATION))
			{
				return;
			}

			var property = migrationObj.FindProperty(TRUNCATION_POLICY_PROPERTY);
			if (property == null)
			{
				return;
			}

			var intValue = property.Value<IntValue>();
			if (intValue?.Data == 2)
			{
				property.SetValue(1);
			}
		}
	}
}
