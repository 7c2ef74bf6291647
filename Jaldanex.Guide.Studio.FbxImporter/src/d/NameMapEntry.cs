/*
 * Holds an FBX node attribute type together with a string name.
 */
namespace d
{
	/// <summary>
	/// Being a struct, each assignment copies both fields.
	/// </summary>
	struct NameMapEntry
	{
		public fbxsdk.FbxNodeAttribute.EType Type;
		public string Name;
	}
}
