/*
 * Declares a scene-loading contract taking a native FBX manager pointer and file path, plus a
 * node-attribute-type/name pair.
 */
using System;
using fbxsdk;

namespace Jaldanex.Guide.Studio.FbxImporter
{
	public interface IFbxSceneLoader
	{
		unsafe ImportedScene Load(FbxManager* manager, string file, Jaldanex.Guide.Studio.SceneGraph.ImportResult logMessages);
	}
}

namespace d
{
	internal struct NameMapEntry
	{
		public fbxsdk.FbxNodeAttribute.EType Type;
		public string Name;
	}
}
