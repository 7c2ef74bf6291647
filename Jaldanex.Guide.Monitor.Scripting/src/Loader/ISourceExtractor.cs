namespace Jaldanex.Guide.Monitor.Scripting.Loader
{
    /// <summary>
    /// Provides the source text of a script file.
    /// </summary>
    internal interface ISourceExtractor
    {
        /// <summary>
        /// Prepare the script source of a given file and return it.
        /// </summary>
        /// <param name="fileName">path of the script file</param>
        /// <returns>the script source</returns>
        string GetSourceText(string fileName);
    }
}
