namespace Jaldanex.Guide.Monitor.Scripting.Loader
{
    using System.ComponentModel.Composition;
    using System.IO;

    using Jaldanex.Guide.Utilities;

    /// <summary>
    /// Used to read the content from a file.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(ISourceExtractor))]
    internal class SourceExtractor : ISourceExtractor
    {
        /// <summary>
        /// Instance of IFileService
        /// </summary>
        private readonly IFileService _fileService;

        /// <summary>
        /// Constructor for SourceExtractor.
        /// </summary>
        /// <param name="fileService">Instance of IFileService.</param>
        [ImportingConstructor]
        public SourceExtractor(IFileService fileService)
        {
            this._fileService = fileService;
        }

        /// <summary>
        /// Reads and retrieves all the content from a file.
        /// </summary>
        /// <param name="fileName">Path to the file.</param>
        /// <returns>Reads and returns the content from a filename.</returns>
        public string GetSourceText(string fileName)
        {
            using (var stream = this._fileService.OpenExistingFileStream(fileName, FileAccess.Read, FileShare.ReadWrite))
            {
                using (var streamReader = new StreamReader(stream))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }
    }
}
