/*
 * Ensures that each "configuration_profile" object has an "additional_data" property. Profiles
 * that already have one keep it. Others get a reference value that points at no object, typed with
 * an "object" loading type that is created once per step instance and reused for every value it
 * adds.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration.From66
{
    [Export(typeof(IMigrationStep))]
    public class ConfigurationProfileMigrationStep : IMigrationStep
    {
        private readonly IValueType _objectType;

        public ApplicationVersion SourceVersion
        {
            get { return DefinedMigrationVersions.SourceVersion66; }
        }

        public ConfigurationProfileMigrationStep()
        {
            _objectType = new LoadingType(new DefaultTypeLoader("object"));
        }

        public void Migrate(IMigrationObject migrationObj)
        {
            if (migrationObj.TypeNameEquals("configuration_profile"))
            {
                AddAdditionalDataProperty(migrationObj);
            }
        }

        private void AddAdditionalDataProperty(IMigrationObject configurationProfile)
        {
            // This check keeps the step idempotent: running it twice never adds a second property.
            if (configurationProfile.HasProperty("additional_data"))
            {
                return;
            }
            ObjectReferenceValue noObjectValue = new ObjectReferenceValue(ObjectReference.NoObject, _objectType);
            configurationProfile.AddProperty("additional_data", noObjectValue);
        }
    }
}
