/*
 * Type and property name constants, plus ObjectReference, which wraps a type name in the objectref
 * form. For example, dialog_state becomes objectref(dialog_state).
 */
namespace Jaldanex.Guide.Studio.Migration.From61
{
	public static class TypeNames61
	{
		public const string BOOL = "bool";
		public const string INT = "int";
		public const string CHOICE_TRANSITIONS = "choice_transitions";
		public const string FILE = "file";
		public const string SIZE = "size";
		public const string WIDTH = "width";
		public const string HEIGHT = "height";
		public const string HORIZONTAL_POSITION = "x";
		public const string VERTICAL_POSITION = "y";

		public static string ObjectReference(string typeName)
		{
			return $"objectref({typeName})";
		}
	}
}
