/*
 * Internal member and type names for scene, camera, image and template data in the 651 model,
 * including the member and type names for a logic state machine.
 */
using Jaldanex.Guide.Studio.Migration.From651;

namespace Jaldanex.Guide.Studio.Migration.From651
{
	internal static class TypeMemberNames651
	{
		/// <summary>
		/// Holds the same text as TypeMemberNames631.STRUCTURE.
		/// </summary>
		public const string TEMPLATE_STRUCTURE              = "structure";
		/// <summary>
		/// Two different member names carry the sRGB setting: one for widgets and one for widget
		/// features.
		/// </summary>
		public const string SRGB_WIDGET_PROPERTY            = "sRGB";
		public const string SRGB_WIDGET_FEATURE_PROPERTY    = "diffuseSRGB";
		public const string PROJECTION_TYPE_WIDGET_PROPERTY = "projectionType";
		public const string SCENE                           = "scene";
		public const string ADDITIONAL_DATA                 = "additional_data";
		public const string STATE_MACHINE                   = "statemachine";
	}

	internal static class TypeNames651
	{
		public const string OBJECT                          = "object";
		public const string TEMPLATES                       = "templates";
		/// <summary>
		/// TEMPLATE_POSTFIX is a suffix starting with an underscore rather than a full type name,
		/// so it only matches when joined to another name.
		/// </summary>
		public const string TEMPLATE_POSTFIX                = "_template";
		public const string BOOL                            = "bool";
		public const string INT                             = "int";
		public const string CAMERA_WIDGET                   = "GtfCameraWidget";
		public const string IMAGE_WIDGET                    = "GtfImage";
		public const string DIFFUSE_TEXTURE_WIDGET_FEATURE  = "GtfDiffuseTextureFeature";
		public const string BASIC_SCENE_CONFIGURATION       = "basic_scene_configuration";
		public const string SCENE_CONFIGURATION             = "scene_configuration";
		public const string ABSTRACT_WIDGET                 = "GtfAbstractWidget";
		public const string LOGIC_STATE_MACHINE             = "logic_statemachine";
	}
}
