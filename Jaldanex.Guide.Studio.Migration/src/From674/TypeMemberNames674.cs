
/*
 * String constants that name members of stored types, such as children, features, events,
 * properties and the configuration profiles. Because they are const fields, their values are
 * compiled into any code that uses them. Changing a value here only takes effect in that code
 * after it is rebuilt.
 */
namespace Jaldanex.Guide.Studio.Migration.From674
{
	public static class TypeMemberNames674
	{
		public const string CHILD                               = "child";
		public const string SOURCE                              = "source";
		public const string REF                                 = "ref";
		public const string TARGET                              = "target";
		public const string ANIMATION                           = "animation";
		public const string STRUCTURE                           = "structure";
		public const string CHILDREN                            = "children";
		public const string NAME                                = "name";
		public const string DIALOG                              = "dialog";
		public const string NAMESPACES                          = "namespaces";
		public const string EDIT_MODE_CONFIGURATION_PROFILE     = "editModeConfigurationProfile";
		public const string SIMULATION_MODE_CONFIGURATION_PROFILE = "simulationModeConfigurationProfile";
		public const string ROOT_NAMESPACE                      = "rootNamespace";
		public const string FEATURES                            = "features";
		public const string EVENTS                              = "events";
		/// <summary>
		/// The values mix snake_case and camelCase. They are plain strings, so changing the case or
		/// an underscore makes them different names.
		/// </summary>
		public const string EVENT_REFS                          = "event_refs";
		public const string DP_ITEMS = "dp_items";
		public const string DP_ITEM_REFS = "dp_item_refs";
		public const string PROPERTIES							= "properties";
		public const string PLATFORM_CONFIGURATION				= "platform_configuration";
	}
}
