/*
 * Gives migration steps a shared helper that redirects a loading value type to a different dynamic
 * type loader.
 */
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;
using Jaldanex.Guide.Studio.Persistence.Load;

namespace Jaldanex.Guide.Studio.Migration
{
    internal abstract class MigrationBase
    {
        /// <summary>
        /// Value types other than LoadingType are left unchanged, with no error or log entry.
        /// </summary>
        protected void RenameType(IValueType valueType, IDynamicTypeLoader typeLoader)
        {
            if (valueType is LoadingType loadingType)
            {
                loadingType.Loader = typeLoader;
            }
        }
    }
}
