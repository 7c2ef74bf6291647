
/*
 * Holds a stored type name string used by the 6.0 migration.
 */
namespace Jaldanex.Guide.Studio.Migration.From60
{
	public static class TypeNames60
	{
		public const string STRING                      = "string";
	}
}
