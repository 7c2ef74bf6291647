/*
 * Base for steps that replace a 3D effect widget type, whose exact type name comes from the
 * subclass constructor. A matching object is first converted by ObjectToContainerConverter. Each
 * property of its child named features is then removed by name. If there is no features child, the
 * cleanup is skipped.
 */
namespace Jaldanex.Guide.Studio.Migration.From61.Replace3dEffect
{
	public abstract class ReplaceEffectWidgetMigrationStep : IMigrationStep
	{
		private const string FEATURES = "features";
		private readonly string _objectName;

		public abstract Guide.Utilities.ApplicationVersion SourceVersion { get; }

		protected ReplaceEffectWidgetMigrationStep(string objName)
		{
			_objectName = objName;
		}

		public void Migrate(IMigrationObject migrationObj)
		{
			if (!migrationObj.TypeNameEquals(_objectName))
			{
				return;
			}

			var converter = new ObjectToContainerConverter();
			converter.Convert(migrationObj);

			CleanUpWidgetFeatureProperties(migrationObj);
		}

		private void CleanUpWidgetFeatureProperties(IMigrationObject migrationObj)
		{
			var featureContainer = migrationObj.GetChildByName(FEATURES);
			if (featureContainer == null)
			{
				return;
			}

			foreach (var property in featureContainer.GetProperties())
			{
				featureContainer.RemoveProperty(property.Name);
			}
		}
	}
}
