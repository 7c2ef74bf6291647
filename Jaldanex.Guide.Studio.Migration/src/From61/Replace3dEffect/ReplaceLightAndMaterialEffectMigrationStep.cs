/*
 * Applies the shared effect replacement to objects whose type is exactly GtfLightMaterialEffect;
 * it is found through its MEF export.
 */
namespace Jaldanex.Guide.Studio.Migration.From61.Replace3dEffect
{
	using System.ComponentModel.Composition;

	[Export(typeof(IMigrationStep))]
	public class ReplaceLightAndMaterialEffectMigrationStep : ReplaceEffectWidgetMigrationStep
	{
		public override Guide.Utilities.ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion61;

		public ReplaceLightAndMaterialEffectMigrationStep()
			: base("GtfLightMaterialEffect")
		{
		}
	}
}
