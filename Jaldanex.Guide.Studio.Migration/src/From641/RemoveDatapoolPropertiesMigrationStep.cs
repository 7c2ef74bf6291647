/*
 * Strips five obsolete reader, writer and item-mode properties from each object whose type name
 * matches ^dp\(.+\)$, such as a type written dp(x).
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration.From641
{
    [Export(typeof(IMigrationStep))]
    public class RemoveDatapoolPropertiesMigrationStep : IMigrationStep
    {
        private static readonly string DATAPOOL_REGEX = @"^dp\(.+\)$";

        /// <summary>
        /// Built anew on each access, so changing a returned list has no effect on later removals.
        /// </summary>
        public static List<string> ObsoletePropertyNames => new List<string>
        {
            "reader_context",
            "reader_id",
            "writer_context",
            "writer_id",
            "dp_item_mode_member"
        };

        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion641;

        public void Migrate(IMigrationObject migrationObj)
        {
            if (IsDatapool(migrationObj))
            {
                RemoveDatapoolObsoleteProperties(migrationObj);
            }
        }

        private void RemoveDatapoolObsoleteProperties(IMigrationObject migrationObj)
        {
            foreach (var prop in ObsoletePropertyNames)
            {
                migrationObj.RemoveProperty(prop);
            }
        }

        /// <summary>
        /// A null object is rejected here, so Migrate makes no changes for it.
        /// </summary>
        private bool IsDatapool(IMigrationObject migrationObj)
        {
            return migrationObj != null && migrationObj.TypeNameMatches(DATAPOOL_REGEX);
        }
    }
}
