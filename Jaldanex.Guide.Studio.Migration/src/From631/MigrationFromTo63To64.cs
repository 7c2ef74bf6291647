
/*
 * Constant member and type names for two later model versions, declared in two namespaces in one
 * file. From631 names the members of visual items, such as size, position, visibility and
 * animations. From641 names members and types for datapool items, contexts, languages, events,
 * skins and configurations. Migration code compares stored names with these strings, so they must
 * match the stored text exactly.
 */
namespace Jaldanex.Guide.Studio.Migration.From631
{
	public static class TypeMemberNames631
	{
		public const string LANGUAGE_REF        = "languageRef";
		public const string NAME                = "name";
		public const string WIDTH               = "width";
		public const string HEIGHT              = "height";
		/// <summary>
		/// Positions are stored under the short member names x and y.
		/// </summary>
		public const string HORIZONTAL_POSITION = "x";
		public const string VERTICAL_POSITION   = "y";
		public const string VISIBLE             = "visible";
		public const string ENTRY_ANIMATION     = "entry_animation";
		public const string EXIT_ANIMATION      = "exit_animation";
		public const string STRUCTURE           = "structure";
	}
}

namespace Jaldanex.Guide.Studio.Migration.From641
{
	public static class TypeMemberNames641
	{
		public const string LOCATION           = "location";
		/// <summary>
		/// LANGUAGE_REF and NAME repeat the text of the same constants in TypeMemberNames631, so
		/// renaming one class's value does not carry over to the other.
		/// </summary>
		public const string LANGUAGE_REF       = "languageRef";
		public const string VARIANT_REF        = "variantRef";
		public const string NAME               = "name";
		public const string ITEMS              = "items";
		public const string PARAMETERS         = "parameters";
		public const string MESSAGE_IDENTIFIER = "message_identifier";
	}

	public static class TypeNames641
	{
		/// <summary>
		/// Most of these are type names, but CONTEXT_ID and DP_ITEM_MODE hold member-like text. The
		/// value of CONTEXT_ID is camel case, while the rest use underscores.
		/// </summary>
		public const string DP_ITEMS               = "dp_items";
		public const string CONTEXTS               = "contexts";
		public const string LANGUAGES              = "languages";
		public const string EVENTS                 = "events";
		public const string EVENT_GROUPS           = "event_groups";
		public const string SKIN_TYPE              = "skin";
		public const string SKINS_TYPE             = "skins";
		public const string SKIN_LIST_TYPE         = "skin_list";
		public const string STRING                 = "string";
		public const string MODULE                 = "module";
		public const string READER_CONTEXT         = "reader_context";
		public const string READER_ID              = "reader_id";
		public const string WRITER_CONTEXT         = "writer_context";
		public const string WRITER_ID              = "writer_id";
		public const string CONTEXT_TYPE           = "context";
		public const string CONTEXT_ID             = "contextId";
		public const string DP_ITEM_MODE           = "dp_item_mode_member";
		public const string MESSAGE_CONFIGURATIONS = "message_configurations";
		public const string LIBRARY_CONFIGURATIONS = "library_configurations";
		public const string LIBRARY_CONFIGURATION  = "library_configuration";
		public const string LIBRARY_NAME           = "library_name";
		public const string PLATFORM_CONFIGURATION = "platform_configuration";
		public const string MODEL_CONFIGURATION    = "model_configuration";
		public const string CONFIGURATION_PROFILE  = "configuration_profile";
	}
}
