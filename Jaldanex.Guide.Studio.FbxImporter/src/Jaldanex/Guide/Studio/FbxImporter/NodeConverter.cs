/*
 * Node converter whose error and warning messages name their subject "node"; it keeps fields for
 * mesh, light, camera and global-settings converters alongside that name.
 */
using Jaldanex.Guide.Studio.SceneGraph;
using fbxsdk;
using System.Windows;

namespace Jaldanex.Guide.Studio.FbxImporter
{
    /// <summary>
    /// Node Hierarchy traversal method. Runs without user intervention and, particularly, without
    /// synchronization to the user interface.
    /// </summary>
    public class NodeConverter : NodeConverterBase
    {
        MeshConverter meshConverter;

        LightConverter lightConverter;

        CameraConverter cameraConverter;
        GlobalSettingsConverter globalSettingsConverter;

        public override string GetErrorProviderName()
        {
            return "node";
        }
    }
}
