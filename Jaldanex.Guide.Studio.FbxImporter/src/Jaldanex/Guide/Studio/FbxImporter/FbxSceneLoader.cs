using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Jaldanex.Guide.Studio.SceneGraph;
using fbxsdk;

namespace Jaldanex.Guide.Studio.FbxImporter
{
    /// <summary>
    ///     Provides functions for importing a scene file. Creates appropiate objects in order to importing a scene from FBX
    ///     file.
    /// </summary>
    [Export(typeof(IFbxSceneLoader))]
    public class FbxSceneLoader : IFbxSceneLoader
    {
    }
}
