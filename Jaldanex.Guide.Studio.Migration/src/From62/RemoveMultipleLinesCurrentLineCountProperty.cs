/*
 * For objects typed exactly MultiLine, takes the currentLineCount property out of the template
 * interface and then removes it from the object.
 */
using Jaldanex.Guide.Utilities;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Migration.From62
{
    [Export(typeof(IMigrationStep))]
    public class RemoveMultipleLinesCurrentLineCountProperty : IMigrationStep
    {
        private const string TYPE_NAME_MULTILINE = "MultiLine";

        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion62;

        public void Migrate(IMigrationObject migrationObj)
        {
            if (!migrationObj.TypeNameEquals(TYPE_NAME_MULTILINE))
            {
                return;
            }
            var currentLineCountProperty = migrationObj.FindProperty("currentLineCount");
            // This runs before RemoveProperty because it needs the property while it still exists
            // on the object.
            currentLineCountProperty?.RemovePropertyFromTemplateInterface();
            migrationObj.RemoveProperty("currentLineCount");
        }
    }
}
