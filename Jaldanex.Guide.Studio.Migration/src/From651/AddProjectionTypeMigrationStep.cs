/*
 * Gives each GtfCameraWidget object migrated from source version 651 a new projectionType integer
 * property with value 0. The int type descriptor is built once in the constructor, and every value
 * the step creates shares it.
 */
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Utilities;
using System.ComponentModel.Composition;
using PersistenceLoadDynamic = Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;

namespace Jaldanex.Guide.Studio.Migration.From651
{
    [Export(typeof(IMigrationStep))]
    class AddProjectionTypeMigrationStep : MigrationStepBase
    {
        private readonly LoadingType _intType;

        public AddProjectionTypeMigrationStep()
        {
            _intType = new LoadingType(new PersistenceLoadDynamic.DefaultTypeLoader("int"), false);
        }
            
        /// <inheritdoc/>
        public override ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion651;

        /// <inheritdoc/>
        public override void Migrate(IMigrationObject migrationObj)
        {
            if (migrationObj.TypeNameEquals("GtfCameraWidget"))
            {
                // Every camera widget gets the same value 0, and objects of any other type get no
                // new property.
                migrationObj.AddProperty("projectionType", new IntValue(0, _intType));
            }
        }
    }
}
