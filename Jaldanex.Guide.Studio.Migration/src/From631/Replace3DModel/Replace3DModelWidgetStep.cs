using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration.From631.Replace3DModel
{
    /// <summary>
    /// A <see cref="IMigrationStep"/> responsible for replacing all the Models3d with SceneGraph or Container
    /// respectively. If the models contain children, they will be put into a SceneGraph that is put into a Container,
    /// otherwise the model will be transformed in a SceneGraph.
    /// </summary>
    [Export(typeof(IMigrationStep))]
    public class Replace3DModelWidgetStep : IMigrationStep
    {
        /// <inheritdoc/>
        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion631;

        /// <summary>
        /// Turns a Model3D into a SceneGraph or a Container.
        /// </summary>
        public void Migrate(IMigrationObject migrationObj)
        {
            if (!migrationObj.TypeNameEquals("GtfModel"))
            {
                return;
            }

            Migrate3DModelWidget(migrationObj);
        }

        private void Migrate3DModelWidget(IMigrationObject migrationObj)
        {
            IMigrationObject children = migrationObj.GetChildrenByType("children_list").FirstOrDefault();
            if (children != null && children.GetProperties().Any())
            {
                migrationObj.RenameType("GtfContainer");
                migrationObj.ExecuteSpecial(transaction =>
                {
                    AddSceneGraph.AddSceneGraphWithProperties(children, transaction);
                });
            }
            else
            {
                migrationObj.RenameType("GtfSceneGraph");
            }
        }
    }
}
