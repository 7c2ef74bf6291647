using System;
using System.Collections.Generic;
using System.IO;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// A generic file service for access that does not fit into the .net framework.
    /// </summary>
    public interface IFileService
    {
        /// <summary>
        /// Checks if the given directory exists.
        /// </summary>
        /// <param name="dirPath">The directory in question.</param>
        /// <returns>True: if existing, false otherwise.</returns>
        bool DirectoryExists(string dirPath);

        /// <summary>
        /// Checks whether a directory is writeable
        /// </summary>
        /// <param name="path"> Path to the directory</param>
        /// <returns> True: if the directory is writeable, false otherwise</returns>
        bool IsDirectoryWritable(string path);

        /// <summary>
        /// Creates a new directory.
        /// </summary>
        /// <param name="path">The path of the directory.</param>
        void CreateDirectory(string path);

        /// <summary>
        /// Deletes a directory.
        /// </summary>
        /// <param name="path">The path of the directory.</param>
        /// <param name="recursive">If this flag is set, subdirectories are deleted too.</param>
        void DeleteDirectory(string path, bool recursive = false);

        /// <summary>
        /// Moves the directory.
        /// </summary>
        /// <param name="src">Absolute source path</param>
        /// <param name="dest">Absolute destination path</param>
        void MoveDirectory(string src, string dest);

        /// <summary>
        /// Creates a new temporary directory in the system's temp directory.
        /// </summary>
        /// <returns>A new temporary directory.</returns>
        ITemporaryDirectory CreateTemporaryDirectory(string baseDirectory = null);

        /// <summary>
        /// Returns the file names of all files that match the given search pattern.
        /// </summary>
        /// <param name="path">The base path.</param>
        /// <param name="searchPattern">The search pattern, s.a. "*.txt".</param>
        /// <param name="searchOption">Search sub-folders or not.</param>
        /// <returns>All files that match the search pattern</returns>
        IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption);

        /// <summary>
        /// Returns all subdirectories of the given directory. The returned paths are relative to the
        /// given base directory
        /// </summary>
        /// <param name="baseDir">[in] The directory to search.</param>
        /// <returns>The enumeration of all relative paths.</returns>
        IEnumerable<string> GetSubdirectories(string baseDir);

        /// <summary>
        /// Returns a sequence of strings containing the names of the logical drives on the current computer.
        /// </summary>
        IEnumerable<string> GetLogicalDrives();

        /// <summary>
        /// Copies a directory inside the executing assembly to the hard drive.
        /// </summary>
        /// <param name="resourceDirectory">The directory that should be copied. It must be embedded.</param>
        /// <param name="targetDirectory">The target directory to which the resources should be copied.</param>
        void CopyResourceFolder(string resourceDirectory, string targetDirectory);

        /// <summary>
        /// Checks if the given file is existing.
        /// </summary>
        /// <param name="filePath">The file in question.</param>
        /// <returns>True: if existing, false otherwise.</returns>
        bool FileExists(string filePath);

        /// <summary>
        /// Creates the specified file asynchronously.
        /// </summary>
        /// <param name="fileName">The absolute path to the file to be created.</param>
        /// <param name="content">The content of the file.</param>
        void CreateFile(string fileName, MemoryStream content);

        /// <summary>
        /// Copies a file on the Harddrive.
        /// </summary>
        /// <param name="sourceFile">The source file that should be copied.</param>
        /// <param name="targetFile">The target path to which the file should be copied.</param>
        /// <param name="shouldOverwite">Should overwrite the file if it exists.</param>
        void CopyFile(string sourceFile, string targetFile, bool shouldOverwite = false);

        /// <summary>
        /// Deletes the specified file.
        /// </summary>
        /// <param name="path">The path of the file.</param>
        void DeleteFile(string path);

        /// <summary>
        /// Creates a new file stream in write mode for the specified file.
        /// </summary>
        /// <param name="file">The full path to the target file.</param>
        /// <returns>A file stream in write mode.</returns>
        Stream CreateNewFileStream(string file);

        /// <summary>
        /// Create a file stream the given file in
        /// the given mode.
        /// </summary>
        /// <param name="file">The absolute path of the file.</param>
        /// <param name="access">Read, write, read write</param>
        /// <param name="share">share mode</param>
        /// <returns>The file stream.</returns>
        Stream OpenExistingFileStream(string file, FileAccess access, FileShare share = FileShare.None);

        /// <summary>
        /// Creates an embedded file from byte data 
        /// </summary>
        void CreateEmbeddedFile(string directory, string fileName, byte[] fileData);

        /// <summary>
        /// Gets the last write time of the given file.
        /// </summary>
        /// <param name="file">The absolute path of the file.</param>
        /// <returns>The time of the last modifications.</returns>
        DateTime GetLastWriteTime(string file);

        /// <summary>
        /// Reads everything from a given file.
        /// </summary>
        /// <param name="file">The absolute path of the file.</param>
        /// <returns>Everything</returns>
        string ReadAllText(string file);

        /// <summary>
        /// Extends a filename by a path, if it is not absolute already.
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <param name="fileName">The filename.</param>
        /// <returns>The absolute filename.</returns>
        string ToAbsolutePath(string directory, string fileName);

        /// <summary>
        /// Removes all invalid characters from given path
        /// </summary>
        /// <param name="path">The path</param>
        /// <returns>The path without invalid charachters</returns>
        string RemoveInvalidCharactersFromPath(string path);

        /// <summary>
        /// Checks if the given path name contains invalid characters
        /// </summary>
        /// <param name="path">The path to examine</param>
        /// <returns>True if it contains invalid characters</returns>
        bool IsInvalidPathName(string path);

        /// <summary>
        /// Converts the given path to an UNC path
        /// </summary>
        /// <param name="path">The path which should be converted</param>
        /// <returns>The UNC path.</returns>
        string ToUncPath(string path);

        /// <summary>
        /// Creates a file system watcher
        /// </summary>
        /// <param name="path">The initial path this watcher is pointing to</param>
        /// <param name="includeSubdirectories">A flag indicating recursive searches</param>
        /// <returns>The file system watcher</returns> 
        IFileSystemWatcher CreateWatcher(string path, bool includeSubdirectories);
    }
}
