using Jaldanex.Guide.Monitor.Scripting.Model;

namespace Jaldanex.Guide.Monitor.Scripting.Loader
{
    /// <summary>
    /// This interface is used to load an assembly from a certain type of file.
    /// </summary>
    internal interface IAssemblyLoader
    {
        /// <summary>
        /// Load an assembly from an arbitrary filetype, that can be compiled to .cs
        /// </summary>
        /// <param name="filePath">path of the script file</param>
        /// <returns>a valid assembly or null</returns>
        ScriptAssembly LoadAssembly(string filePath);

        /// <summary>
        /// Check whether this instance can load scripts of a given type.
        /// </summary>
        /// <param name="filePath">Path of the script</param>
        /// <returns>true on success, false otherwise</returns>
        bool IsCompatibleWithFileType(string filePath);

        /// <summary>
        /// Check if a script file can be loaded from disk.
        /// </summary>
        /// <param name="filePath">Path of the script</param>
        /// <returns>true on success, otherwise false</returns>
        bool IsLoadable(string filePath);
    }
}
