/*
 * Removes the contextId property from each migrated object whose type name matches context, during
 * migration from source version 641; objects of any other type pass through unchanged.
 */
using Jaldanex.Guide.Utilities;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Migration.From641
{
    [Export(typeof(IMigrationStep))]
    public class RemoveContextIdMigrationStep : IMigrationStep
    {
        /// <inheritdoc/>
        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion641;

        /// <inheritdoc/>
        public void Migrate(IMigrationObject migrationObj)
        {
            if (IsContext(migrationObj))
            {
                RemoveContextId(migrationObj);
            }
        }

        private bool IsContext(IMigrationObject migrationObj)
        {
            return migrationObj.TypeNameEquals("context");
        }

        private void RemoveContextId(IMigrationObject migrationObj)
        {
            // Runs only after the type check in Migrate, so objects of other types keep any
            // contextId property they have.
            migrationObj.RemoveProperty("contextId");
        }
    }
}
