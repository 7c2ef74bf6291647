/*
 * Defines two enumerations, one naming per-axis and per-material-or-light animation channels, one
 * naming FBX property kinds; both use zero for Unknown.
 */
namespace Jaldanex.Guide.Studio.FbxImporter
{
	public enum AnimationChannelId
	{
		Unknown = 0,
		RotationX = 1,
		RotationY = 2,
		RotationZ = 3,
		ScalingX = 4,
		ScalingY = 5,
		ScalingZ = 6,
		TranslationX = 7,
		TranslationY = 8,
		TranslationZ = 9,
		DiffuseColorFactor = 10,
		EmissiveColorFactor = 11,
		AmbientColorFactor = 12,
		SpecularColorFactor = 13,
		TransparentColorFactor = 14,
		Shininess = 15,
		Intensity = 16,
		ConeAngleInner = 17,
		ConeAngleOuter = 18,
	}

	/// <summary>
	/// Members sharing a name with AnimationChannelId carry different values: DiffuseColorFactor is
	/// 5 here but 10 there, so converting by integer cast would pair the wrong members.
	/// </summary>
	public enum FbxPropertyType
	{
		Unknown = 0,
		Rotation = 1,
		Translation = 2,
		Scaling = 3,
		DiffuseColor = 4,
		DiffuseColorFactor = 5,
		EmissiveColor = 6,
		EmissiveColorFactor = 7,
		AmbientColor = 8,
		AmbientColorFactor = 9,
		SpecularColor = 10,
		SpecularColorFactor = 11,
		TransparentColor = 12,
		TransparentColorFactor = 13,
		Shininess = 14,
		Color = 15,
		Intensity = 16,
		ConeAngleInner = 17,
		ConeAngleOuter = 18,
	}
}
