

/*
 * Internal member and type names for script, sRGB and gamma data, together with the primitive type
 * names string, bool and float.
 */
namespace Jaldanex.Guide.Studio.Migration.From674
{
	internal static class TypeMemberNames68
	{
		public const string SCRIPT								= "script";
		/// <summary>
		/// There is one sRGB flag name for each of ambient, emissive and specular.
		/// </summary>
		public const string AMBIENT_S_RGB						= "ambientSRGB";
		public const string EMISSIVE_S_RGB						= "emissiveSRGB";
		public const string SPECULAR_S_RGB						= "specularSRGB";
        public const string GAMMA_CORRECTION                    = "gamma";
	}

	internal static class TypeNames68
	{
		public const string STRING								= "string";
		public const string BOOL								= "bool";
		public const string FLOAT								= "float";
	}
}
