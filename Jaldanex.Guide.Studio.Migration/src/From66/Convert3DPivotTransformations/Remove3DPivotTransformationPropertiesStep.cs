/*
 * Removes the transformation properties named in TypeMemberNames66.HiddenTransformations from each
 * GtfSceneGraphNode migrated from source version 66; objects of other types are untouched.
 */
using Jaldanex.Guide.Utilities;
using System.ComponentModel.Composition;
using System.Linq;

namespace Jaldanex.Guide.Studio.Migration.From66.Convert3DPivotTransformations
{
    [Export(typeof(IMigrationStep))]
    class Remove3DPivotTransformationPropertiesStep : MigrationStepBase
    {
        /// <inheritdoc/>
        public override ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion66;

        /// <inheritdoc/>
        public override void Migrate(IMigrationObject migrationObj)
        {
            if (migrationObj.TypeNameEquals("GtfSceneGraphNode"))
            {
                foreach (var transformation in TypeMemberNames66.HiddenTransformations)
                {
                    RemovePropertyFromNode(migrationObj, transformation);
                }
            }
        }

        private void RemovePropertyFromNode(IMigrationObject migrationObj, string propertyName)
        {
            // The name is looked up first, so RemoveProperty is called only for properties the
            // node actually has. Names missing from a node are skipped silently.
            var property = migrationObj.GetProperties().FirstOrDefault(p => p.Name.Equals(propertyName));
            if (property != null)
            {
                migrationObj.RemoveProperty(propertyName);
            }
        }
    }
}
