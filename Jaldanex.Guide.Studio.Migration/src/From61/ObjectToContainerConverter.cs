/*
 * Turns a migration object into a GtfContainer by renaming its type and inserting the default
 * container properties. Convert renames first and then inserts the properties. The class is not
 * exported as a step, so some other code has to call it.
 */
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;

namespace Jaldanex.Guide.Studio.Migration.From61
{
    public class ObjectToContainerConverter
    {
        private const string CONTAINER = "GtfContainer";

        public void Convert(IMigrationObject migrationObj)
        {
            RenameTypeConstants(migrationObj);
            InsertDefaultContainerProperties(migrationObj);
        }

        private void RenameTypeConstants(IMigrationObject migrationObj)
        {
            migrationObj.RenameType(CONTAINER);
        }

        private void InsertDefaultContainerProperties(IMigrationObject migrationObj)
        {
            // Properties of Container  
            var boolValueType = new LoadingType(new DefaultTypeLoader("bool"));
            // The defaults are visible true, width and height 100, and x and y 0, placed at fixed
            // indices 3 to 7. One int type instance is shared by all four int values.
            migrationObj.InsertProperty(3, "visible", new BoolValue(true, boolValueType));

            var intValueType = new LoadingType(new DefaultTypeLoader("int"));
            migrationObj.InsertProperty(4, "width", new IntValue(100, intValueType));
            migrationObj.InsertProperty(5, "height", new IntValue(100, intValueType));
            migrationObj.InsertProperty(6, "x", new IntValue(0, intValueType));
            migrationObj.InsertProperty(7, "y", new IntValue(0, intValueType));
        }
    }
}
