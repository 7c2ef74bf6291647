/*
 * Strips layout features from version-66 scene graphs. For each feature_list child of a
 * GtfSceneGraph object, RemovePropertiesByType is called once for each of the seven type names in
 * TypeMemberNames66.LayoutFeatures. Objects of any other type are ignored.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Migration;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration.From66
{
    [Export(typeof(IMigrationStep))]
    public class RemoveLayoutFeatureFromSceneGraphMigrationStep : IMigrationStep
    {
        public ApplicationVersion SourceVersion { get { return DefinedMigrationVersions.SourceVersion66; } }

        public void Migrate(IMigrationObject migrationObj)
        {
            if (!migrationObj.TypeNameEquals(TypeNames66.SCENE_GRAPH))
            { return; }

            var featureChildren = migrationObj.GetChildrenByType(TypeNames66.FEATURE_LIST);
            foreach (var featureChild in featureChildren)
            {
                RemoveLayoutFeatures(featureChild);
            }
        }

        private static void RemoveLayoutFeatures(IMigrationObject featureChild)
        {
            foreach (var layoutFeature in TypeMemberNames66.LayoutFeatures)
            { featureChild.RemovePropertiesByType(layoutFeature); }
        }
    }
}
