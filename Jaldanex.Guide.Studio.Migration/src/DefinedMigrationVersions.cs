/*
 * Names the application versions from which the migration steps start, as shared read-only
 * ApplicationVersion values built from major, minor and patch numbers, running from 6.0.0 up to
 * 6.7.4.
 */
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration
{
    /// <summary>The versions the migration steps start from, named after their folders (From60 ... From674).</summary>
    public static class DefinedMigrationVersions
    {
        public static readonly ApplicationVersion SourceVersion60 = new ApplicationVersion(6, 0, 0);
        public static readonly ApplicationVersion SourceVersion61 = new ApplicationVersion(6, 1, 0);
        public static readonly ApplicationVersion SourceVersion62 = new ApplicationVersion(6, 2, 0);
        /// <summary>
        /// Where the patch number is not zero, the name runs all three digits together: 6.3.1
        /// becomes SourceVersion631, while 6.6.0 becomes SourceVersion66.
        /// </summary>
        public static readonly ApplicationVersion SourceVersion631 = new ApplicationVersion(6, 3, 1);
        public static readonly ApplicationVersion SourceVersion641 = new ApplicationVersion(6, 4, 1);
        public static readonly ApplicationVersion SourceVersion651 = new ApplicationVersion(6, 5, 1);
        public static readonly ApplicationVersion SourceVersion66 = new ApplicationVersion(6, 6, 0);
        public static readonly ApplicationVersion SourceVersion674 = new ApplicationVersion(6, 7, 4);
    }
}
