/*
 * For objects typed exactly module, removes the variants property. All other objects are left
 * unchanged.
 */
using Jaldanex.Guide.Utilities;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Migration.From62
{
    [Export(typeof(IMigrationStep))]
    public class RemoveVariantsMigrationStep : IMigrationStep
    {
        private const string TYPE_MODULE = "module";

        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion62;

        public void Migrate(IMigrationObject migrationObj)
        {
            if (!migrationObj.TypeNameEquals(TYPE_MODULE))
            {
                return;
            }
            migrationObj.RemoveProperty("variants");
        }
    }
}
