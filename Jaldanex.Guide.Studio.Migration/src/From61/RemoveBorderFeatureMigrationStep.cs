/*
 * For objects typed exactly GtfImage or GtfLabel, removes every Border-typed property from each
 * feature_list child. All other types are left unchanged.
 */
using Jaldanex.Guide.Utilities;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Migration.From61
{
    [Export(typeof(IMigrationStep))]
    public class RemoveBorderFeatureMigrationStep : IMigrationStep
    {
        private const string LABEL = "GtfLabel";
        private const string IMAGE = "GtfImage";
        private const string BORDER = "Border";
        private const string FEATURE_LIST_TYPE = "feature_list";

        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion61;

        public void Migrate(IMigrationObject migrationObj)
        {
            if (!migrationObj.TypeNameEquals(IMAGE) && !migrationObj.TypeNameEquals(LABEL))
            {
                return;
            }

            // Only children of type feature_list are searched, so Border properties elsewhere on
            // the element are kept.
            var features = migrationObj.GetChildrenByType(FEATURE_LIST_TYPE);

            foreach (var feature in features)
            {
                feature.RemovePropertiesByType(BORDER);
            }
        }
    }
}
