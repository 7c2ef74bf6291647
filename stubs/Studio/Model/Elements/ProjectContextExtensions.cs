// Stand-in for the Studio editor (host program, not in this repository): the folders of a project.
using System.IO;

namespace Jaldanex.Guide.Studio.Model.Elements
{
    public static class ProjectContextExtensions
    {
        public static string GetLogsDirectory(this IProjectContext projectContext)
        {
            return Path.Combine(projectContext.Location, "Logs");
        }

        /// <summary>The folder of the project's assets and resources.</summary>
        public static string GetResourceDirectory(this IProjectContext projectContext)
        {
            return Path.Combine(projectContext.Location, "Resources");
        }
    }
}
