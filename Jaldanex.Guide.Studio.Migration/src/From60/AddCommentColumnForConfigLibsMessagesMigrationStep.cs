/*
 * Adds an empty string property named comment to configuration objects: a message_configuration
 * object gets it at index 3 and a library_configuration object at index 2. The two type checks run
 * one after the other, so an object whose type matches neither is left unchanged.
 */
namespace Jaldanex.Guide.Studio.Migration.From60
{
	using System.ComponentModel.Composition;
	using ObjectDatabase.Value;
	using Persistence;
	using Persistence.Load;
	using Persistence.Load.DynamicTypes;
	using Jaldanex.Guide.Utilities;

	/// <summary>
	/// Adds 'comment' column to 'message_configuration' and 'library_configuration' types
	/// </summary>
	[Export(typeof(IMigrationStep))]
	public class AddCommentColumnForConfigLibsMessagesMigrationStep : IMigrationStep
	{
		private const string MESSAGE_CONFIGURATION = "message_configuration";
		private const string LIBRARY_CONFIGURATION = "library_configuration";
		private const string COMMENT = "comment";

		public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion60;

		public void Migrate(IMigrationObject migrationObj)
		{
			// One string loading type is built per call and shared by whichever insertion runs.
			var commentPropertyType = new LoadingType(new DefaultTypeLoader("string"), false);

			if (migrationObj.TypeNameEquals(MESSAGE_CONFIGURATION))
			{
				migrationObj.InsertProperty(3, COMMENT, new StringValue(string.Empty, commentPropertyType));
			}

			if (migrationObj.TypeNameEquals(LIBRARY_CONFIGURATION))
			{
				migrationObj.InsertProperty(2, COMMENT, new StringValue(string.Empty, commentPropertyType));
			}
		}
	}
}
