using System.ComponentModel.Composition;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration.From631.Replace3DModel
{
    /// <summary>
    /// A <see cref="IMigrationStep"/> responsible for switching a all gtf model template instances to
    /// gtf container instances.
    /// </summary>
    [Export(typeof(IMigrationStep))]
    public class Replace3DModelTemplateInstanceStep : IMigrationStep
    {
        /// <inheritdoc/>
        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion631;

        /// <summary>
        /// Replaces "GtfModel_template_instance" with "GtfContainer_template_instance".<br/>
        /// Changes the type of the "template" property back to "GtfContainer_template".
        /// </summary>
        public void Migrate(IMigrationObject migrationObj)
        {
            if (IsGtfTemplateInstance(migrationObj))
            {
                MigrateTemplateInstance(migrationObj);
            }
        }

        private void MigrateTemplateInstance(IMigrationObject migrationObj)
        {
            migrationObj.RenameType("GtfContainer_template_instance");
            
            var templateProperty = migrationObj.FindProperty("template");
            templateProperty.RenameObjectReferenceType("GtfContainer_template");
        }

        private bool IsGtfTemplateInstance(IMigrationObject migrationObj)
        {
            return migrationObj.TypeNameEquals("GtfModel_template_instance");
        }
    }
}
