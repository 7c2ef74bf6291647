using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration.From631.Replace3DModel
{
    /// <summary>
    /// A <see cref="IMigrationStep"/> responsible for removing the 3D graphic extension widget features from widget
    /// objects where the 3D model extension feature can be attached.
    /// </summary>
    [Export(typeof(IMigrationStep))]
    public class Remove3DGraphicExtensionWidgetFeatureStep : IMigrationStep
    {
        private const string WIDGET_FEATURE_3_D_GRAPHIC_EXTENSION = "ModelExtension";
        
        private readonly HashSet<string> _typeNamesToRemoveFor = new HashSet<string> {
            "GtfModel",
            "GtfContainer",
            "GtfSceneGraph"
        };
        
        /// <inheritdoc/>
        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion631;

        /// <summary>
        /// Removes the 3D graphic extension widget features from widget objects
        /// where the 3D model extension feature can be attached.
        /// </summary>
        public void Migrate(IMigrationObject migrationObj)
        {
            if (!_typeNamesToRemoveFor.Contains(migrationObj.TypeName))
            {
                return;
            }

            Remove3DGraphicExtensionWidgetFeatures(migrationObj);
        }

        private static void Remove3DGraphicExtensionWidgetFeatures(IMigrationObject migrationObj)
        {
            IMigrationObject featureListObj = migrationObj.GetChildrenByType("feature_list").FirstOrDefault();
            if (featureListObj == null)
            {
                return;
            }
            
            var extensionFeature =
                featureListObj.GetChildrenByType(WIDGET_FEATURE_3_D_GRAPHIC_EXTENSION).FirstOrDefault();
            if (extensionFeature != null)
            {
                var featProperties = extensionFeature.GetProperties();
                foreach (var property in featProperties)
                {
                    property.RemovePropertyFromTemplateInterface();
                }
            }

            featureListObj.RemovePropertiesByType(WIDGET_FEATURE_3_D_GRAPHIC_EXTENSION);
        }
    }
}
