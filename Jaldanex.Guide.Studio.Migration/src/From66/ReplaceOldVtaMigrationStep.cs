/*
 * Moves view transition animation settings from views to the module for version-66 data. A module
 * object gets a new child of type view_transition_animation_configurations inserted at position 9.
 * A view template object loses its entry_animation and exit_animation properties. The two checks
 * are independent, so each object is tested against both type names.
 */
using Jaldanex.Guide.Studio.Migration;
using Jaldanex.Guide.Utilities;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;

namespace Jaldanex.Guide.Studio.Migration.From66
{
    /// <summary>
    /// Inserts the vta in the module and removes the vta as a simple property in the views
    /// </summary>
    [Export(typeof(IMigrationStep))]
    public class ReplaceOldVtaMigrationStep : IMigrationStep
    {
        /// <summary>
        /// Position passed to InsertChild for the new configurations child of a module.
        /// </summary>
        private const int VTA_INDEX = 9;

        public ApplicationVersion SourceVersion
        {
            get { return DefinedMigrationVersions.SourceVersion66; }
        }

        public void Migrate(IMigrationObject migrationObj)
        {
            if (IsModule(migrationObj))
            {
                InsertVtas(migrationObj);
            }
            if (IsViewTemplate(migrationObj))
            {
                RemoveOldVtaProperties(migrationObj);
            }
        }

        private void InsertVtas(IMigrationObject module)
        {
            // The same string serves as both the member name and the type name of the inserted
            // child.
            module.InsertChild(VTA_INDEX, TypeMemberNames66.VTA_CONFIGURATIONS, TypeNames66.VTA_CONFIGURATIONS);
        }

        private void RemoveOldVtaProperties(IMigrationObject migrationObj)
        {
            migrationObj.RemoveProperty(TypeMemberNames66.ENTRY_ANIMATION);
            migrationObj.RemoveProperty(TypeMemberNames66.EXIT_ANIMATION);
        }

        private bool IsModule(IMigrationObject migrationObj)
        {
            return migrationObj.TypeNameEquals(TypeNames66.MODULE);
        }

        private bool IsViewTemplate(IMigrationObject migrationObject)
        {
            return migrationObject.TypeNameEquals(TypeNames66.VIEW_TEMPLATE);
        }
    }
}
