
/*
 * Constant names and default values for project model data, grouped into static classes whose
 * suffix, 62 or 63, separates the older names from the newer ones. Migration code compares stored
 * type and member names with these strings, so each value must stay exactly as written.
 */
namespace Jaldanex.Guide.Studio.Migration.From62
{
	public static class DefaultValues63
	{
		public const string DEFAULT_FONT_FILE = "PT_Sans_Narrow.ttf";
		public const int DEFAULT_FONT_SIZE = 30;
	}

	public static class TypeMemberNames62
	{
		public const string VARIANTS = "variants";
	}

	public static class TypeMemberNames63
	{
		public const string SIZE = "size";
		public const string FILE = "file";
	}

	public static class TypeNames62
	{
		public const string MULTI_LINE                  = "MultiLine";
		public const string CURRENT_LINECOUNT_PROPERTY  = "currentLineCount";
		public const string LANGUAGEITEM_IMAGE          = "language_imageitem";
		public const string LANGUAGEITEM_IMAGELIST      = "language_imagelistitem";
		public const string LANGUAGEITEM_FONT           = "language_fontitem";
		public const string LANGUAGEITEM_FONTLIST       = "language_fontlistitem";
		public const string LANGUAGEITEM_MODEL3_D       = "language_model3ditem";
		public const string LANGUAGEITEM_MODEL3_DLIST   = "language_model3dlistitem";
		public const string MODEL                       = "GtfModel";
		public const string LABEL                       = "GtfLabel";
		public const string MODEL_EXTENSION             = "ModelExtension";
		public const string NORMALIZED_PROPERTY         = "normalized";
		public const string FEATURE_LIST_TYPE           = "feature_list";
		public const string MODULE                      = "module";
		public const string FEATURE_STATE_TOUCHED       = "StateTouched";
		public const string PROPERTY_TOUCH_BEHAVIOR     = "touchBehavior";
		/// <summary>
		/// Unlike every other member here, these two are integers rather than names, and their
		/// distinct values 0 and 1 let them tell the two cases apart.
		/// </summary>
		public const int VALUE_WHOLE_AREA               = 0;
		public const int VALUE_VISIBLE_PIXELS           = 1;
	}

	public static class TypeNames63
	{
		/// <summary>
		/// Holds the same text as TypeMemberNames63.FILE, but as a type name rather than a member
		/// name, so the two are not interchangeable by meaning.
		/// </summary>
		public const string INT  = "int";
		public const string FILE = "file";
	}
}
