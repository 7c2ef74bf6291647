// Stand-in for the Studio editor (host program, not in this repository): the asset library of a project,
// the folders and files under its resource folder, read once from disk when the library is asked for.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Model.Asset
{
    public interface IAssetLibrary
    {
        /// <summary>The project's folder; folder and asset paths are relative to it.</summary>
        string ProjectFolderPath { get; }

        IAssetFolder RootFolder { get; }

        event EventHandler RootFolderChanged;
    }

    public interface IAssetFolder
    {
        string Path { get; }

        IAssetFolder Parent { get; }

        ObservableCollection<IAssetFolder> Folders { get; }

        ObservableCollection<IAsset> Files { get; }

        event EventHandler<PathChangedEventArgs> PathChanged;
    }

    public class PathChangedEventArgs : EventArgs
    {
        public PathChangedEventArgs(string oldPath, string newPath)
        {
            OldPath = oldPath;
            NewPath = newPath;
        }

        public string OldPath { get; }

        public string NewPath { get; }
    }

    /// <summary>Hands out the asset library of a project.</summary>
    public interface IAssetLibraryProvider
    {
        IAssetLibrary GetAssetLibrary(IProjectContext projectContext);
    }

    public static class AssetFolderExtensions
    {
        /// <summary>The folder and all folders below it, each before its sub-folders.</summary>
        public static IEnumerable<IAssetFolder> Flatten(this IAssetFolder folder)
        {
            return new[] { folder }.Concat(folder.Folders.SelectMany(Flatten));
        }
    }

    /// <summary>The library over the project's "resources" folder; a file's type is the description whose extension it has.</summary>
    [Export(typeof(IAssetLibraryProvider))]
    public class AssetLibraryProvider : IAssetLibraryProvider
    {
        public const string RESOURCE_FOLDER = "resources";

        private readonly IEnumerable<IAssetDescription> _descriptions;

        [ImportingConstructor]
        public AssetLibraryProvider([ImportMany] IEnumerable<IAssetDescription> descriptions)
        {
            _descriptions = descriptions;
        }

        public IAssetLibrary GetAssetLibrary(IProjectContext projectContext)
        {
            return new AssetLibrary(projectContext.Location, RESOURCE_FOLDER, _descriptions);
        }
    }

    public class AssetLibrary : IAssetLibrary
    {
        private readonly IEnumerable<IAssetDescription> _descriptions;

        public AssetLibrary(string projectFolderPath, string rootPath, IEnumerable<IAssetDescription> descriptions)
        {
            ProjectFolderPath = projectFolderPath;
            _descriptions = descriptions;
            RootFolder = ReadFolder(rootPath, null);
        }

        public string ProjectFolderPath { get; }

        public IAssetFolder RootFolder { get; }

        public event EventHandler RootFolderChanged;

        private AssetFolder ReadFolder(string path, IAssetFolder parent)
        {
            var folder = new AssetFolder(path, parent);
            string fullPath = System.IO.Path.Combine(ProjectFolderPath, path);
            if (!Directory.Exists(fullPath))
            {
                return folder;
            }

            foreach (string directory in Directory.GetDirectories(fullPath).OrderBy(d => d))
            {
                folder.Folders.Add(ReadFolder(System.IO.Path.Combine(path, System.IO.Path.GetFileName(directory)), folder));
            }

            foreach (string file in Directory.GetFiles(fullPath).OrderBy(f => f))
            {
                string extension = System.IO.Path.GetExtension(file).ToLowerInvariant();
                IAssetDescription description = _descriptions.FirstOrDefault(d => d.Filters.Contains(extension));
                folder.Files.Add(new AssetFile(System.IO.Path.Combine(path, System.IO.Path.GetFileName(file)), description?.Type));
            }

            return folder;
        }

        private class AssetFolder : IAssetFolder
        {
            public AssetFolder(string path, IAssetFolder parent)
            {
                Path = path;
                Parent = parent;
            }

            public string Path { get; }

            public IAssetFolder Parent { get; }

            public ObservableCollection<IAssetFolder> Folders { get; } = new ObservableCollection<IAssetFolder>();

            public ObservableCollection<IAsset> Files { get; } = new ObservableCollection<IAsset>();

            public event EventHandler<PathChangedEventArgs> PathChanged;
        }

        private class AssetFile : IAsset
        {
            public AssetFile(string path, string type)
            {
                Path = path;
                Type = type;
            }

            public string Path { get; }

            public string Type { get; }
        }
    }
}
