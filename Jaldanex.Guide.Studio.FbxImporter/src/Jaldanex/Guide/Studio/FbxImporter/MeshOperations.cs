using Jaldanex.Guide.Studio.SceneGraph;
using fbxsdk;
using System.ComponentModel.Composition;
using System.Security.Permissions;
using log4net;

namespace Jaldanex.Guide.Studio.FbxImporter
{
    /// <summary>
    /// On top of the FBXsdk, this class provides addition mesh operations
    /// to the FbxImporter plug-in.
    /// </summary>
    public class MeshOperations : IMeshOperations
    {
    }
}
