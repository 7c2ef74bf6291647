namespace Jaldanex.Guide.Monitor.Scripting.Loader
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Reflection;

    using Jaldanex.Guide.Monitor.Scripting.Model;
    using Jaldanex.Guide.Utilities;

    /// <summary>
    /// Provides methods to load assemblies.
    /// </summary>
    [Export(typeof(IAssemblyLoader))]
    internal class AssemblyLoader : IAssemblyLoader
    {
        /// <summary>
        /// Instance of IFileService that provides basic file access.
        /// </summary>
        private readonly IFileService _fileService;

        /// <summary>
        /// The file extension that is compatible with the base loader.
        /// </summary>
        protected string FileExtension { private get; set; }

        /// <summary>
        /// Constructor for AssemblyLoader.
        /// </summary>
        /// <param name="fileService">File service reference.</param>
        [ImportingConstructor]
        public AssemblyLoader(IFileService fileService)
        {
            this._fileService = fileService;
            FileExtension = ".dll";
        }

        /// <summary>
        /// Checks for compatibility of given file format for this loader.
        /// </summary>
        /// <param name="filePath">Path to file.</param>
        /// <returns>Returns boolean which indicates if file compatible or not</returns>
        public bool IsCompatibleWithFileType(string filePath)
        {
            return filePath.EndsWith(FileExtension);
        }

        /// <summary>
        /// <see cref="IAssemblyLoader.IsLoadable(string)"/>
        /// </summary>
        public bool IsLoadable(string filePath)
        {
            return this._fileService.FileExists(filePath);
        }

        /// <summary>
        /// Load a assembly from given path.
        /// </summary>
        /// <param name="filePath">Path to file that contains the assembly.</param>
        /// <returns>Returns <c>ScriptAssembly</c>.</returns>
        public virtual ScriptAssembly LoadAssembly(string filePath)
        {
            if (!this.IsCompatibleWithFileType(filePath) || !this.IsLoadable(filePath))
            {
                return new ScriptAssembly
                {
                    Assembly = null,
                    CompilerErrors = null,
                    LoadErrors = new List<LoadError>
                                     {
                                         new LoadError(
                                             filePath + " is an invalid file.")
                                     }
                };
            }

            var assembly = Assembly.LoadFrom(filePath);
            return new ScriptAssembly
                       {
                           Assembly = assembly,
                           CompilerErrors = null,
                           LoadErrors = null
                       };
        }
    }
}
