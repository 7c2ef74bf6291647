using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration.From631.ReplaceOpenVG
{
    /// <summary>
    /// A <see cref="IMigrationStep"/> responsible for removing the OpenVG feature properties from Image,
    /// Rectangle and Label widgets.
    /// </summary>
    [Export(typeof(IMigrationStep))]
    public class RemoveOpenVgRendererPropertiesMigrationStep : IMigrationStep
    {
        /// <summary>
        /// Widget types that can have OpenVG renderer property removed.
        /// </summary>
        private readonly IEnumerable<string> _widgetTypes = new List<string>
        {
            "GtfImage", 
            "GtfRectangle", 
            "GtfLabel"
        };
        
        /// <summary>
        /// A list of the OpenVG feature names that have to be removed.
        /// </summary>
        private readonly IEnumerable<string> _openVgFeatures = new List<string>
        {
            "RoundedFeature",
            "FillPatternFeature",
            "LinearFillGradientFeature",
            "RadialFillGradientFeature"
        };

        private const string FEATURE_LIST_TYPE = "feature_list";
        
        
        /// <inheritdoc/>
        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion631;

        /// <summary>
        /// Removes the OpenVG feature properties from specified widget objects if such exist.
        /// </summary>
        public void Migrate(IMigrationObject migrationObj)
        {
            if (!_widgetTypes.Contains(migrationObj.TypeName))
            {
                return;
            }
            
            var featureLists = migrationObj.GetChildrenByType(FEATURE_LIST_TYPE);

            foreach (var featureList in featureLists)
            {
                var childFeatures = featureList.GetChildren()
                    .Where(child => _openVgFeatures.Contains(child.TypeName));

                foreach (var childFeature in childFeatures)
                {
                    RemovePropertiesFromInterface(childFeature);
                    featureList.RemovePropertiesByType(childFeature.TypeName);

                }
            }
        }
        
        /// <summary>
        /// Removes the specified feature properties from the parent template's interface.
        /// </summary>
        private static void RemovePropertiesFromInterface(IMigrationObject feature)
        {
            var featProperties = feature.GetProperties();
            foreach (var property in featProperties)
            {
                property.RemovePropertyFromTemplateInterface();
            }
        }
    }
}
