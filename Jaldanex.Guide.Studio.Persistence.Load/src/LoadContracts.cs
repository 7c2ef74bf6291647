using System;
using System.IO;
using Antlr4.Runtime;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.Persistence.Load.Tree;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Persistence.Load
{
    /// <summary>Loads a project stored before 6.8 into an object database, with the reader for its version.</summary>
    public interface ILegacyLoadService
    {
        void Load(IObjectDatabaseView view, string projectFile, ApplicationVersion storedVersion);
    }

    /// <summary>A reader of the stored projects of some versions.</summary>
    public interface IPersistenceServiceLoad
    {
        bool CanHandleVersion(ApplicationVersion version);
        void Load(IObjectDatabaseView view, Stream serializedObject, string serializedName);
        void Load(IObjectDatabaseView view, string projectFile);
    }

    /// <summary>Migrates a loaded legacy project to the current version.</summary>
    public interface ILegacyMigrationController
    {
        /// <returns>The version of the database after the migration.</returns>
        IVersion Migrate(ApplicationVersion loadedVersion, ApplicationVersion currentVersion, IObjectDatabaseView view, string projectFile);
    }

    /// <summary>Converts a migrated object database to the parse tree of the current storage format.</summary>
    public interface ILegacyParseTreeBuilder
    {
        ParsedObject Build(IObjectDatabaseView view, IParseTreeFactory parseTreeFactory);
    }

    /// <summary>A generated parser of a stored database object file.</summary>
    public interface IParser
    {
        Parser AntlrParser { get; }

        /// <summary>The version the parsed file names; set by ParseFile.</summary>
        ApplicationVersion AppVersion { get; }

        /// <summary>Sets the transaction the parsed objects are created in.</summary>
        void Init(ITransaction transaction);

        /// <returns>The file's top object.</returns>
        IObject ParseFile();
    }

    public class PersistenceLoadException : Exception
    {
        public PersistenceLoadException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
