/*
 * Mesh converter whose messages name their subject "mesh"; it keeps fields for a MaterialConverter
 * and an IMeshOperations.
 */
using Jaldanex.Guide.Studio.SceneGraph;
using fbxsdk;
using System.ComponentModel.Composition;
using System.Security.Permissions;

namespace Jaldanex.Guide.Studio.FbxImporter
{
    public class MeshConverter : MeshConverterBase
    {
        MaterialConverter materialConverter;

        IMeshOperations meshOperations;

        public override string GetErrorProviderName()
        {
            return "mesh";
        }
    }
}
