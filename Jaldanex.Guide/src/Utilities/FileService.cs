using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Default <see cref="IFileService"/> implementation.
    /// </summary>
    [Export(typeof(IFileService))]
    public class FileService : IFileService
    {
        private static readonly string[] ExcludedDirs = {".svn", ".git", ".cvs"};

        private const string RESOURCE_FOLDER = "resources";

        #region IFileService Members

        /// <summary>
        /// Creates the specified file.
        /// </summary>
        /// <param name="fileName">Path of the file.</param>
        /// <param name="content">The content.</param>
        public virtual void CreateFile(string fileName, MemoryStream content)
        {
            Precondition.IsNotNull(fileName, nameof(fileName));
            Precondition.IsNotNull(content, nameof(content));

            var uncPath = ToUncPath(fileName);

            if (File.Exists(uncPath))
            {
                File.Delete(uncPath);
            }

            using (var fs = File.Create(uncPath))
            {
                content.WriteTo(fs);
                fs.Flush();
                fs.Close();
            }
        }

        /// <summary>
        /// Copies an existing file to a new file.
        /// </summary>
        /// <param name="sourceFile">The file the should be copied</param>
        /// <param name="targetFile">The target file</param>
        /// <param name="shouldOverwrite">Indictaes, whether an existing target file should be overwritten</param>
        /// <exception cref="IOException">The target file already exists and <paramref name="shouldOverwrite"/> is set to false.</exception>
        public void CopyFile(string sourceFile, string targetFile, bool shouldOverwrite = false)
        {
            Precondition.IsNotNull(sourceFile, nameof(sourceFile));
            Precondition.IsNotNull(targetFile, nameof(targetFile));

            var sourceUncPath = ToUncPath(sourceFile);
            var targetUncPath = ToUncPath(targetFile);

            File.Copy(sourceUncPath, targetUncPath, shouldOverwrite);
        }

        /// <summary>
        /// Deletes the specified file.
        /// </summary>
        /// <param name="path">Path of the file to delete.</param>
        public void DeleteFile(string path)
        {
            Precondition.IsNotNull(path, nameof(path));

            var uncPath = ToUncPath(path);
            File.Delete(uncPath);
        }

        /// <summary>
        /// Copies the resource folder to the target directory.
        /// </summary>
        /// <param name="resourceDirectory">The resource directory.</param>
        /// <param name="targetDirectory">The project directory.</param>
        public virtual void CopyResourceFolder(string resourceDirectory, string targetDirectory)
        {
            Precondition.IsNotNull(resourceDirectory, nameof(resourceDirectory));
            Precondition.IsNotNull(targetDirectory, nameof(targetDirectory));

            var resourceDirPath = ToUncPath(resourceDirectory);
            var targetDirPath = ToUncPath(targetDirectory);
            var projectResourceDirPath = Path.Combine(targetDirPath, RESOURCE_FOLDER);

            if (!DirectoryExists(resourceDirPath) && !DirectoryExists(projectResourceDirPath))
            {
                // nothing to do
                return;
            }

            if (!DirectoryExists(resourceDirPath) && DirectoryExists(projectResourceDirPath))
            {
                // source does not exist. delete the target folder
                DeleteDirectory(projectResourceDirPath, true);
                return;
            }

            DirectoryCopy(new DirectoryInfo(resourceDirPath), new DirectoryInfo(projectResourceDirPath));
        }

        private void DirectoryCopy(DirectoryInfo sourceDirInfo, DirectoryInfo targetDirInfo)
        {
            // ignore select directories
            if (ExcludedDirs.Contains(sourceDirInfo.Name))
            {
                return;
            }

            //if the target directory doesn't exist, create it and refresh it, to make sure the directory is actually created
            if (!targetDirInfo.Exists)
            {
                targetDirInfo.Create();
                targetDirInfo.Refresh();
            }

            //remove read-only flag from target directory
            RemoveReadOnlyFlag(targetDirInfo);

            UpdateResourceFiles(sourceDirInfo, targetDirInfo, targetDirInfo.FullName);
            UpdateResourceDirectories(sourceDirInfo, targetDirInfo);
        }

        private static void RemoveReadOnlyFlag(DirectoryInfo targetDirInfo)
        {
            targetDirInfo.Attributes &= ~FileAttributes.ReadOnly;
        }

        private void UpdateResourceFiles(DirectoryInfo sourceDirInfo, DirectoryInfo targetDirInfo, string targetDirPath)
        {
            var sourceFiles = sourceDirInfo.EnumerateFiles().ToDictionary(sourceFile => sourceFile.Name);
            var targetFiles = targetDirInfo.EnumerateFiles().ToDictionary(targetFile => targetFile.Name);

            foreach (var sourceFile in sourceFiles)
            {
                if (targetFiles.ContainsKey(sourceFile.Key))
                {
                    var sourceWriteTime = sourceFile.Value.LastWriteTime;
                    var targetWriteTime = targetFiles[sourceFile.Key].LastWriteTime;

                    if (sourceWriteTime > targetWriteTime)
                    {
                        CopySourceFileToTarget(sourceFile, targetDirPath, true);
                    }
                    targetFiles.Remove(sourceFile.Key);
                }
                else
                {
                    CopySourceFileToTarget(sourceFile, targetDirPath);
                }
            }

            foreach (var targetFile in targetFiles)
            {
                targetFile.Value.Delete();
            }
        }

        private void UpdateResourceDirectories(DirectoryInfo sourceDirInfo, DirectoryInfo targetDirInfo)
        {
            var sourceDirs = sourceDirInfo.EnumerateDirectories().ToDictionary(sourceDir => sourceDir.Name);
            var targetDirs = targetDirInfo.EnumerateDirectories().ToDictionary(targetDir => targetDir.Name);

            foreach (var sourceDirPair in sourceDirs)
            {
                if (targetDirs.ContainsKey(sourceDirPair.Key))
                {
                    targetDirs.Remove(sourceDirPair.Key);
                }

                var targetSubdirPath = Path.Combine(targetDirInfo.FullName, sourceDirPair.Value.Name);
                var targetSubdir = new DirectoryInfo(targetSubdirPath);
                DirectoryCopy(sourceDirPair.Value, targetSubdir);
            }

            foreach (var targetDirPair in targetDirs)
            {
                targetDirPair.Value.Delete(true);
            }
        }

        private static void CopySourceFileToTarget(KeyValuePair<string, FileInfo> sourceFile, string targetDirPath, bool overwrite = false)
        {
            var targetFilePath = Path.Combine(targetDirPath, sourceFile.Value.Name);
            sourceFile.Value.CopyTo(targetFilePath, overwrite);
        }

        /// <summary>
        /// Enumerates the files in a directory, that match a specific pattern.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="searchPattern">The search pattern.</param>
        /// <param name="searchOption">The search option.</param>
        /// <returns>The paths.</returns>
        public IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption)
        {
            Precondition.IsNotNull(path, nameof(path));
            Precondition.IsNotNull(searchPattern, nameof(searchPattern));

            var uncPath = ToUncPath(path);

            if (!DirectoryExists(uncPath))
            {
                return Enumerable.Empty<string>();
            }

            return Directory.EnumerateFiles(uncPath, searchPattern, searchOption);
        }

        /// <summary>
        /// Gets subdirectories
        /// </summary>
        /// <param name="baseDir">directory to get the sub directories from</param>
        /// <returns>The subdirectory paths.</returns>
        public virtual IEnumerable<string> GetSubdirectories(string baseDir)
        {
            Precondition.IsNotNull(baseDir, nameof(baseDir));

            var uncPath = ToUncPath(baseDir);

            if (!DirectoryExists(uncPath))
            {
                return Enumerable.Empty<string>();
            }

            var directories = Directory.GetDirectories(uncPath);
            return directories;
        }

        /// <summary>
        /// Returns all drive letters of the OS as collection of strings.
        /// </summary>
        /// <returns>A collection of drive names.</returns>
        public virtual IEnumerable<string> GetLogicalDrives()
        {
            return Directory.GetLogicalDrives();
        }

        /// <summary>
        /// Checks that the given directory Exists
        /// </summary>
        /// <param name="dirPath"></param>
        /// <returns>True, if directory exists, else false</returns>
        public virtual bool DirectoryExists(string dirPath)
        {
            Precondition.IsNotNull(dirPath, nameof(dirPath));

            if (string.IsNullOrEmpty(dirPath))
            {
                return false;
            }

            var uncPath = ToUncPath(dirPath);

            return Directory.Exists(uncPath);
        }

        /// <summary>
        /// Checks that the given File Exists
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns>True, if file exists, else false</returns>
        public virtual bool FileExists(string filePath)
        {
            Precondition.IsNotNull(filePath, nameof(filePath));

            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }

            var uncPath = ToUncPath(filePath);

            return File.Exists(uncPath);
        }

        /// <summary>
        /// Creates an embedded file in a directory
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="fileName"></param>
        /// <param name="fileData"></param>
        public virtual void CreateEmbeddedFile(string directory, string fileName, byte[] fileData)
        {
            Precondition.IsNotNull(directory, nameof(directory));
            Precondition.IsNotNull(fileName, nameof(fileName));
            Precondition.IsNotNull(fileData, nameof(fileData));

            var dirPath = ToUncPath(directory);

            var target = Path.Combine(dirPath, fileName);
            if (File.Exists(target))
            {
                return;
            }

            using (var memStream = new MemoryStream(fileData))
            {
                CreateFile(target, memStream);
            }
        }

        /// <summary>
        /// Gets last write time
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public DateTime GetLastWriteTime(string file)
        {
            Precondition.IsNotNull(file, nameof(file));

            var uncPath = ToUncPath(file);
            return File.GetLastWriteTime(uncPath);
        }

        /// <summary>
        /// Reads all text at once
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public string ReadAllText(string file)
        {
            Precondition.IsNotNull(file, nameof(file));

            var uncPath = ToUncPath(file);
            return File.ReadAllText(uncPath);
        }

        /// <summary>
        /// Creates a directory
        /// </summary>
        /// <param name="path"></param>
        public virtual void CreateDirectory(string path)
        {
            Precondition.IsNotNull(path, nameof(path));

            var uncPath = ToUncPath(path);
            Directory.CreateDirectory(uncPath);
        }

        /// <summary>
        /// Deletes a directory
        /// </summary>
        /// <param name="path"></param>
        /// <param name="recursive"></param>
        public void DeleteDirectory(string path, bool recursive = false)
        {
            Precondition.IsNotNull(path, nameof(path));

            var uncPath = ToUncPath(path);

            if (Directory.Exists(uncPath))
            {
                Directory.Delete(uncPath, recursive);
            }
        }

        /// <summary>
        /// Moves one directory to another
        /// </summary>
        /// <param name="src"></param>
        /// <param name="dest"></param>
        public void MoveDirectory(string src, string dest)
        {
            Precondition.IsNotNull(src, nameof(src));
            Precondition.IsNotNull(dest, nameof(dest));

            var uncPathSrc = ToUncPath(src);
            var uncPathDest = ToUncPath(dest);

            Directory.Move(uncPathSrc, uncPathDest);
        }

        /// <summary>
        /// Creates a temporary directory that will be deleted when disposed.
        /// </summary>
        /// <param name="baseDirectory">The optional base directory. If not provided, the OS' default temp directory will be used.</param>
        /// <returns>A <see cref="ITemporaryDirectory" />.</returns>
        public ITemporaryDirectory CreateTemporaryDirectory(string baseDirectory = null)
        {
            var uncBaseDirectory = ToUncPath(baseDirectory ?? Path.GetTempPath());
            var tempDirectory = Path.Combine(uncBaseDirectory, Path.GetRandomFileName());
            return new TemporaryDirectory(tempDirectory, this);
        }

        public virtual string ToAbsolutePath(string path, string fileName)
        {
            Precondition.IsNotNull(fileName, nameof(fileName));

            var combined = string.IsNullOrEmpty(path) ? fileName : Path.Combine(path, fileName);

            return Path.GetFullPath(combined);
        }

        /// <summary>
        /// Removes all invalid chars from a path by subsituting them with '_'.
        /// </summary>
        /// <param name="path">path which might containing invalid chars</param>
        /// <returns>path without invalid chars </returns>
        public virtual string RemoveInvalidCharactersFromPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }
            var invalidChars = Path.GetInvalidFileNameChars();

            path = invalidChars.Aggregate(path, (current, invalidChar) => current.Replace(invalidChar, '_'));

            return path;
        }
        /// <summary>
        /// Creates a <see cref="Stream"/> for the new file.
        /// </summary>
        /// <param name="file">The file name.</param>
        /// <returns>The <see cref="Stream"/></returns>
        public virtual Stream CreateNewFileStream(string file)
        {
            Precondition.IsNotNull(file, nameof(file));

            var uncPath = ToUncPath(file);
            return File.Open(uncPath, FileMode.Create);
        }

        /// <summary>
        /// Opens a <see cref="Stream"/> for an existing file.
        /// </summary>
        /// <param name="file">The file name.</param>
        /// <param name="access">The <see cref="FileAccess"/> wich should be used for the created stream.</param>
        /// <param name="share">The <see cref="FileShare"/> wich should be used for the created stream.</param>
        /// <returns>The <see cref="Stream"/></returns>
        public virtual Stream OpenExistingFileStream(string file, FileAccess access, FileShare share = FileShare.None)
        {
            Precondition.IsNotNull(file, nameof(file));

            var uncPath = ToUncPath(file);
            return File.Open(uncPath, FileMode.Open, access, share);
        }

        /// <summary>
        /// Checks if the given path name contains invalid characters
        /// </summary>
        public bool IsInvalidPathName(string path)
        {
            return path.IndexOfAny(GetInvalidChars().ToArray()) >= 0;
        }

        private static IEnumerable<char> GetInvalidChars()
        {
            var invalidPathChars = Path.GetInvalidPathChars().ToList();
            invalidPathChars.AddRange(Path.GetInvalidFileNameChars());
            var invalidChars = invalidPathChars.Distinct().Except(new[]
            {
                Path.DirectorySeparatorChar,
                Path.AltDirectorySeparatorChar,
                Path.VolumeSeparatorChar,
                Path.PathSeparator
            });
            return invalidChars;
        }

        /// <summary>
        /// Creates a <see cref="IFileSystemWatcher" />.
        /// </summary>
        /// <param name="path">The path, which should be monitored.</param>
        /// <param name="includeSubdirectories">false, if only the root directory pointed by the path should be monitored, else true</param>
        /// <returns>Logic component of the file watcher</returns>
        public IFileSystemWatcher CreateWatcher(string path, bool includeSubdirectories)
        {
            Precondition.IsNotNull(path, nameof(path));
            return new GuideFileSystemWatcher(path, includeSubdirectories);
        }

        /// <summary>
        /// Checks whether the directory is writable by creating an arbitrary file.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool IsDirectoryWritable(string path)
        {
            Precondition.IsNotNull(path, nameof(path));
            var uncPath = ToUncPath(path);
            var isWritable = true;
            var directoryCreated = false;
            try
            {
                if (!DirectoryExists(uncPath))
                {
                    CreateDirectory(uncPath);
                    directoryCreated = true;
                }
                var filePath = Path.Combine(uncPath, Path.GetRandomFileName());
                File.Create(filePath, 1, FileOptions.DeleteOnClose).Close();
            }
            catch (Exception)
            {
                isWritable = false;
            }
            finally
            {
                if (directoryCreated)
                {
                    DeleteDirectory(uncPath);
                }
            }
            return isWritable;
        }

        public string ToUncPath(string path)
        {
            if (path.StartsWith(@"\\"))
            {
                return path;
            }
            var fullPath = Path.GetFullPath(path);
            var uncPath = Path.DirectorySeparatorChar == '\\' ? @"\\?\" + fullPath : fullPath;
            return uncPath;
        }

        #endregion

        private sealed class TemporaryDirectory : ITemporaryDirectory
        {
            private readonly IFileService _fileService;

            public string Path { get; }

            public TemporaryDirectory(string path, IFileService fileService)
            {
                Path = path;
                _fileService = fileService;
                _fileService.CreateDirectory(Path);
            }

            public void Dispose()
            {
                _fileService.DeleteDirectory(Path, true);
            }
        }
    }
}
