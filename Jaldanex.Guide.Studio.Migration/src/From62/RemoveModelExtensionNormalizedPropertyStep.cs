/*
 * For objects typed exactly ModelExtension, takes the normalized property out of the template
 * interface and then removes it from the object.
 */
using Jaldanex.Guide.Utilities;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Migration.From62
{
    [Export(typeof(IMigrationStep))]
    public class RemoveModelExtensionNormalizedPropertyStep : IMigrationStep
    {
        private const string TYPE_NAME_MODEL_EXTENSION = "ModelExtension";

        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion62;

        public void Migrate(IMigrationObject migrationObj)
        {
            if (!migrationObj.TypeNameEquals(TYPE_NAME_MODEL_EXTENSION))
            {
                return;
            }

            var normalizedProperty = migrationObj.FindProperty("normalized");
            // This runs first because it works on the property found on the object, before
            // RemoveProperty takes it away.
            normalizedProperty?.RemovePropertyFromTemplateInterface();
            migrationObj.RemoveProperty("normalized");
        }
    }
}
