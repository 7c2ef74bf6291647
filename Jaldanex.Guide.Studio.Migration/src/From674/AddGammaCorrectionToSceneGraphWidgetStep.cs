/*
 * For GtfSceneGraph objects only, inserts a float property named gamma with the value 1 at index
 * 8. As an IOrderedMigrationStep, it reports its Order from
 * MigrationStepOrder.ADD_GAMMACORRECTION_TO_GTF_SCENEGRAPH_WIDGET.
 */
namespace Jaldanex.Guide.Studio.Migration.From674
{
	using System.ComponentModel.Composition;
	using ObjectDatabase.Value;
	using Persistence;
	using Persistence.Load;
	using Persistence.Load.DynamicTypes;
	using Jaldanex.Guide.Utilities;

	[Export(typeof(IMigrationStep))]
	public class AddGammaCorrectionToSceneGraphWidgetStep : IOrderedMigrationStep
	{
		public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion674;

		public int Order => MigrationStepOrder.ADD_GAMMACORRECTION_TO_GTF_SCENEGRAPH_WIDGET;

		public void Migrate(IMigrationObject migrationObj)
		{
			if (!migrationObj.TypeNameEquals("GtfSceneGraph"))
			{
				return;
			}

			var loadingType = new LoadingType(new DefaultTypeLoader("float"), false);
			migrationObj.InsertProperty(8, "gamma", new FloatValue(1f, loadingType));
		}
	}
}
