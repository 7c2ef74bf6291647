/*
 * Adds a false bool sRGB flag to texture features: emissiveSRGB on GtfEmissiveTextureFeature,
 * ambientSRGB on GtfAmbientTextureFeature and specularSRGB on GtfSpecularTextureFeature. Because
 * the checks form an else-if chain, at most one property is added per call, and other types are
 * left unchanged.
 */
namespace Jaldanex.Guide.Studio.Migration.From674
{
	using System.ComponentModel.Composition;
	using ObjectDatabase.Value;
	using Persistence;
	using Persistence.Load;
	using Persistence.Load.DynamicTypes;
	using Jaldanex.Guide.Utilities;

	/// <summary>
	/// Adds sRGB property to emissive, ambient and specular texture features
	/// </summary>
	[Export(typeof(IMigrationStep))]
	public class AddSrgbPropertyToTextureFeatureStep : IOrderedMigrationStep
	{
		public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion674;

		public int Order => MigrationStepOrder.ADD_SRGB_PROPERTY;

		public void Migrate(IMigrationObject migrationObj)
		{
			// One bool loading type serves whichever branch runs.
			var loadingType = new LoadingType(new DefaultTypeLoader("bool"), false);

			if (migrationObj.TypeNameEquals("GtfEmissiveTextureFeature"))
			{
				migrationObj.AddProperty("emissiveSRGB", new BoolValue(false, loadingType));
			}
			else if (migrationObj.TypeNameEquals("GtfAmbientTextureFeature"))
			{
				migrationObj.AddProperty("ambientSRGB", new BoolValue(false, loadingType));
			}
			else if (migrationObj.TypeNameEquals("GtfSpecularTextureFeature"))
			{
				migrationObj.AddProperty("specularSRGB", new BoolValue(false, loadingType));
			}
		}
	}
}
