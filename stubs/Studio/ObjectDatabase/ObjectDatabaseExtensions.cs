// Stand-in for the Studio editor (host program, not in this repository): what kind of data a
// property holds.
using Jaldanex.Guide.Studio.ObjectDatabase.Value;

namespace Jaldanex.Guide.Studio.ObjectDatabase
{
    public static class ObjectDatabaseExtensions
    {
        public static bool IsDataTypeObjectReference(IProperty property)
        {
            return property.Value is ObjectReferenceValue;
        }

        public static bool IsDataTypePropertyReference(IProperty property)
        {
            return property.Value is PropertyReferenceValue;
        }
    }
}
