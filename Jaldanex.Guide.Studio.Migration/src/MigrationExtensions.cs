/*
 * Adds lookup helpers to migration objects: finding a property by its id, and listing the objects
 * held directly, rather than by reference, in its properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;

namespace Jaldanex.Guide.Studio.Migration
{
    public static class MigrationExtensions
    {
        public static IMigrationProperty GetPropertyById(this IMigrationObject obj, int propertyId)
        {
            // Returns the first property whose id matches, or null when none does.
            return obj.GetProperties().FirstOrDefault(p => Equals(p.PropertyId, propertyId));
        }

        public static IEnumerable<IMigrationObject> GetDirectChildren(this IMigrationObject obj)
        {
            // The sequence is lazy and is evaluated again on each enumeration. It skips object
            // properties whose value type is a reference, leaving only directly contained
            // children.
            return obj.GetProperties()
                .Where(p => p.IsObjectReference() && !p.ValueType.IsReference)
                .Select(p => p.GetReferencedObject());
        }
    }
}
