/*
 * Removes the line_color property from every object whose type name contains "transition".
 */
using Jaldanex.Guide.Utilities;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Migration.From61
{
    [Export(typeof(IMigrationStep))]
    public class RemoveTransitionLineColorMigrationStep : IMigrationStep
    {
        internal const string TYPE_NAME_TRANSITION = "transition";
        internal const string TYPE_MEMEBR_NAME_LINE_COLOR = "line_color";

        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion61;

        public void Migrate(IMigrationObject migrationObj)
        {
            // This is a substring test, so any type name that includes "transition" is matched.
            if (!migrationObj.TypeNameContains(TYPE_NAME_TRANSITION))
            {
                return;
            }

            migrationObj.RemoveProperty(TYPE_MEMEBR_NAME_LINE_COLOR);
        }
    }
}
