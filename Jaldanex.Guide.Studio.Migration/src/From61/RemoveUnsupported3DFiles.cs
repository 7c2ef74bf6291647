/*
 * Clears the file value of model3d_resource objects whose file name does not end in .dae. The
 * property stays, with an empty string. The class is not exported.
 * MigrateResourcesToNewModelElements runs it directly on each collected resource.
 */
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration.From61
{
    internal class RemoveUnsupported3DFiles : IMigrationStep
    {
        private const string TYPENAME_MODEL3_D_RESOURCE = "model3d_resource";
        private const string TYPEMEMBER_FILE = "file";
        private const string FILE_EXTENSION_COLLADA = ".dae";

        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion61;

        public void Migrate(IMigrationObject migrationObj)
        {
            if (!migrationObj.TypeNameEquals(TYPENAME_MODEL3_D_RESOURCE))
            {
                return;
            }

            var fileProperty = migrationObj.FindProperty(TYPEMEMBER_FILE);
            if (fileProperty == null)
            {
                return;
            }

            var fileValue = fileProperty.Value<StringValue>();
            if (fileValue == null)
            {
                return;
            }

            var file = fileValue.Data;
            if (IsSupportedFileFormat(file))
            {
                return;
            }

            // The changed StringValue is written back through SetValue, so the property holds the
            // emptied value.
            fileValue.Data = string.Empty;
            fileProperty.SetValue(fileValue);
        }

        /// <summary>
        /// The name is trimmed and lowercased before the suffix test. Example: " Car.DAE " becomes
        /// "car.dae" and is kept, while "car.obj" fails and gets emptied.
        /// </summary>
        private bool IsSupportedFileFormat(string fileName)
        {
            return fileName.Trim().ToLowerInvariant().EndsWith(FILE_EXTENSION_COLLADA);
        }
    }
}
