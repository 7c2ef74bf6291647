using System.ComponentModel.Composition;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration.From631.Replace3DModel
{
    /// <summary>
    /// A <see cref="IMigrationStep"/> responsible for removing all properties that point to 3d model.
    /// </summary>
    [Export(typeof(IMigrationStep))]
    public class Remove3DModelPropertiesStep : IMigrationStep
    {      
        /// <inheritdoc />
        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion631;

        /// <summary>
        /// Removes all properties that reference a 3d model.
        /// </summary>
        public void Migrate(IMigrationObject migrationObj)
        {
            Remove3DModelProperties(migrationObj);
        }

        private void Remove3DModelProperties(IMigrationObject migrationObj)
        {
            foreach (var type in TypeNames631.Model3DTypes)
            {
                migrationObj.RemovePropertiesByType(type);
            }
        }
    }
}
