/*
 * Stands for a plain named type: it returns the name it was built with, accepts no type arguments
 * and always reports that it is not a reference type.
 */
using System;
using System.Collections.Generic;

namespace Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes
{
    public class DefaultTypeLoader : IDynamicTypeLoader
    {
        private readonly string _name;

        public DefaultTypeLoader(string name)
        {
            _name = name;
        }

        public void SetArguments(IReadOnlyList<IDynamicTypeLoader> arguments)
        {
            // Null and an empty list both pass; only a non-empty list throws.
            if(arguments != null && arguments.Count > 0)
            {
                throw new ArgumentException("Invalid argument count. No arguments expected");
            }
        }

        public string GetName()
        {
            return _name;
        }

        public bool IsReferenceType()
        {
            return false;
        }
    }
}
