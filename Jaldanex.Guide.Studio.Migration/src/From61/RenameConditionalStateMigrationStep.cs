/*
 * For objects whose type name contains conditional_state, renames the type using
 * RenameTypeConstants.NewConditionalStateName on the current name. It also renames the
 * conditional_transitions property to choice_transitions.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration.From61
{
    [Export(typeof(IMigrationStep))]
    public class RenameConditionalStateMigrationStep : IMigrationStep
    {
        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion61;

        public void Migrate(IMigrationObject migrationObj)
        {
            if (!migrationObj.TypeNameContains("conditional_state"))
            {
                return;
            }

            // The new name is computed from the old type name, so this has to run before
            // RenameType replaces it.
            var newTypeName = RenameTypeConstants.NewConditionalStateName(migrationObj.TypeName);
            migrationObj.RenameType(newTypeName);
            RenameTransitionsProperty(migrationObj);
        }

        private void RenameTransitionsProperty(IMigrationObject migrationObj)
        {
            var oldProperty = migrationObj.FindProperty("conditional_transitions");
            // Objects without a conditional_transitions property keep only the type rename.
            oldProperty?.RenameProperty("choice_transitions");
        }
    }
}
