/*
 * Holds type-name constants and builds generic reference names of the form prefix<args>; for
 * example, ObjectReference("color") gives objectref<color>.
 */
namespace Jaldanex.Guide.Studio.Persistence.Load
{
  internal static class TypeNames67
  {
    public const string PROJECT = "project";
    public const string COLOR = "color";
    public const string OBJECT = "object";   
    private const string PREFIX_PROPREF = "propref";
    private const string PREFIX_OBJECTREF = "objectref";

    public static string PropertyReference(string typeName)
    {
      return GenericType(PREFIX_PROPREF, typeName);
    }

    public static string ObjectReference(string typeName)
    {
      return GenericType(PREFIX_OBJECTREF, typeName);
    }

    /// <summary>
    /// The first parameter is the prefix and the rest are joined with commas, so
    /// GenericType("propref", "a", "b") gives propref&lt;a,b&gt;.
    /// </summary>
    private static string GenericType(string typeName, params string[] typeParams)
    {
      return typeName + "<" + string.Join(",", typeParams) + ">";
    }
  }
}
