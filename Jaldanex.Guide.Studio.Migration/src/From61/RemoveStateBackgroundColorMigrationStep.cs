/*
 * Removes the background_color property from every object whose type name contains "state".
 */
using Jaldanex.Guide.Utilities;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Migration.From61
{
    [Export(typeof(IMigrationStep))]
    public class RemoveStateBackgroundColorMigrationStep : IMigrationStep
    {
        internal const string TYPE_NAME_STATE = "state";
        internal const string TYPE_MEMBER_NAME_BACKGROUND_COLOR = "background_color";

        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion61;

        public void Migrate(IMigrationObject migrationObj)
        {
            // This is a substring test, so any type whose name includes "state" is matched, not
            // only a type named exactly state.
            if (!migrationObj.TypeNameContains(TYPE_NAME_STATE))
            {
                return;
            }

            migrationObj.RemoveProperty(TYPE_MEMBER_NAME_BACKGROUND_COLOR);
        }
    }
}
