/*
 * Base for migration steps; each subclass names the version it migrates from and handles one
 * object per Migrate call.
 */
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration
{
    public abstract class MigrationStepBase : IMigrationStep
    {
        public abstract ApplicationVersion SourceVersion { get; }

        public abstract void Migrate(IMigrationObject migrationObj);
    }
}
