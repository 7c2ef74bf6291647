using System.Linq;
using System.Reflection;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Provides information about the commit that the build was compiled with.
    /// </summary>
    public class CommitHash
    {
        /// <summary>
        /// The metadata key assigned to the assembly.
        /// </summary>
        private const string METADATA_KEY = "GitCommitHash";

        /// <summary>
        /// Gets the git commit hash.
        /// </summary>
        public string Hash { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommitHash"/> class.
        /// </summary>
        /// <param name="hash">The commit hash.</param>
        public CommitHash(string hash)
        {
            Hash = hash;
        }

        /// <summary>
        /// Gets commit hash from the assembly's metadata.
        /// </summary>
        /// <param name="assembly">The assembly to be analyzed.</param>
        /// <returns>The commit hash or null, if no metadata is defined for the hash.</returns>
        public static CommitHash GetFromAssemblyMetadata(Assembly assembly)
        {
            var attributes = assembly.GetCustomAttributes(typeof(AssemblyMetadataAttribute), false).Cast<AssemblyMetadataAttribute>();

            var commitMetadata = attributes.FirstOrDefault(a => a.Key == METADATA_KEY);

            if (commitMetadata != null)
            {
                return new CommitHash(commitMetadata.Value);
            }

            return null;
        }
    }
}
