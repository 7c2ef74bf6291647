using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration.From631.Replace3DModel
{
    /// <summary>
    /// A <see cref="IMigrationStep"/> responsible for transforming "GtfModel" templates
    /// to "GtfContainer" templates.
    /// </summary>
    [Export(typeof(IMigrationStep))]
    public class Replace3DModelTemplateStep : IMigrationStep
    {
        /// <inheritdoc/>
        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion631;

        /// <summary>
        /// Replaces "GtfModel_template" type with "GtfContainer_template"<br/>
        /// If first child of structural root is "GtfModel", type is replaced with "GtfContainer" and a new
        /// "GtfSceneGraph" widget is added at position zero to the children_list of the new "GtfContainer". 
        /// </summary>
        public void Migrate(IMigrationObject migrationObj)
        {
            if(IsGtfTemplate(migrationObj))
            {
                MigrateGtfTemplate(migrationObj);
            }
        }

        private bool IsGtfTemplate(IMigrationObject migrationObj)
        {
            return migrationObj.TypeNameEquals("GtfModel_template");
        }

        private void MigrateGtfTemplate(IMigrationObject migrationObj)
        {
            migrationObj.RenameType("GtfContainer_template");
            
            var structuralRootProperty = migrationObj.GetChildByName("structure");

            if (structuralRootProperty == null)
            {
                return;
            }
            
            AddChildContainer(structuralRootProperty);
        }
        
        private void AddChildContainer(IMigrationObject templateRoot)
        {
            if (!templateRoot.TypeNameEquals("GtfModel"))
            {
                return;
            }
            
            templateRoot.RenameType("GtfContainer");
            
            AddSceneGraphChild(templateRoot);
        }

        private static void AddSceneGraphChild(IMigrationObject templateRoot)
        {
            IMigrationObject children = templateRoot.GetChildrenByType("children_list").FirstOrDefault();
            templateRoot.ExecuteSpecial(transaction =>
            {
                AddSceneGraph.AddSceneGraphWithProperties(children, transaction);
            });
        }
    }
}
