/*
 * Declares an ordering contract for migration steps and the fixed order values assigned to known
 * steps.
 */
using Jaldanex.Guide.Studio.Migration.From674.ConvertScriptTrigger;

namespace Jaldanex.Guide.Studio.Migration.From674
{
    /// <summary>
    /// Extends IMigrationStep with an Order number only and adds no other member.
    /// </summary>
    public interface IOrderedMigrationStep : IMigrationStep
    {
		int Order { get; }
    }

    public static class MigrationStepOrder
    {
		/// <summary>
		/// The values are distinct and grow from 100 to 10000 in the order listed, with gaps
		/// between neighbours.
		/// </summary>
		public const int ADD_NAMESPACE_STRUCTURE                            = 100;
		public const int REPLACE_DX_WITH_OPEN_GL                             = 300;
        public const int ADD_SRGB_PROPERTY                                  = 500;
        public const int ADD_GAMMACORRECTION_TO_GTF_SCENEGRAPH_WIDGET       = 550;
        public const int CONVERT_SCRIPT_TRIGGERS                            = 600;
        public const int ADD_DEFAULT_RESOURCE_DECODERS                      = 700;
        public const int CONVERT_OBJECT_LISTS                               = 9000;
        public const int FIX_TYPE_NAMES                                     = 10000;
    }
}
