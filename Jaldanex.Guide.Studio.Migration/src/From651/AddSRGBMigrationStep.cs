/*
 * Gives image and diffuse texture objects migrated from source version 651 an sRGB flag set to
 * false. A GtfImage gets sRGB at a fixed position, and a GtfDiffuseTextureFeature gets
 * diffuseSRGB. Both values share the bool type descriptor built in the constructor.
 */
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Utilities;
using System.ComponentModel.Composition;
using PersistenceLoadDynamic = Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;

namespace Jaldanex.Guide.Studio.Migration.From651
{
    [Export(typeof(IMigrationStep))]
    class AddSrgbMigrationStep : MigrationStepBase
    {
        private readonly LoadingType _boolType;

        public AddSrgbMigrationStep()
        {
            _boolType = new LoadingType(new PersistenceLoadDynamic.DefaultTypeLoader("bool"), false);
        }
            
        /// <inheritdoc/>
        public override ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion651;
  
        /// <inheritdoc/>
        public override void Migrate(IMigrationObject migrationObj)
        {
            if (migrationObj.TypeNameEquals("GtfImage"))
            {
                // InsertProperty places sRGB at index 9 among the image's properties. Because of
                // the else-if, an object can match at most one branch.
                migrationObj.InsertProperty(9, "sRGB", new BoolValue(false, _boolType));
            }
            else if (migrationObj.TypeNameEquals("GtfDiffuseTextureFeature"))
            {
                migrationObj.AddProperty("diffuseSRGB", new BoolValue(false, _boolType));
            }
        }
    }
}
