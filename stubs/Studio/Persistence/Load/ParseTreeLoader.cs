// Stand-in for the Studio editor (host program, not in this repository): how the Studio's project
// loader asks the loader plug-ins for the parse tree of a stored project, and the errors they answer.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Persistence.Load.Tree;
using Jaldanex.Guide.Utilities;
using LanguageExt;

namespace Jaldanex.Guide.Studio.Persistence.Load
{
    public sealed class LoadError
    {
        public LoadError(string message, Location location)
        {
            Message = message;
            Location = location;
        }

        public string Message { get; }
        public Location Location { get; }
    }

    public static class LoadErrors
    {
        public static LoadError FromException(Exception exception, Location location)
        {
            return new LoadError(exception.Message, location);
        }
    }

    /// <summary>A stored file of the project (the loaders for 6.8 and later read them).</summary>
    public interface IStorageDataSource
    {
    }

    public interface IParseTreeMetadata
    {
    }

    public interface IParseTreeLoader
    {
        Task<Either<IEnumerable<LoadError>, ParsedObject>> LoadParseTree(ApplicationVersion storedVersion,
                                                                          string projectFile,
                                                                          IEnumerable<IStorageDataSource> sources,
                                                                          IParseTreeFactory parseTreeFactory,
                                                                          IParseTreeMetadata metadata);
    }

    /// <summary>Exported by each loader plug-in; the project loader takes the one that handles the stored version.</summary>
    public interface IParseTreeLoaderFactory
    {
        bool CanHandleVersion(ApplicationVersion version);
        IParseTreeLoader CreateLoader();
    }

    public abstract class GenericParseTreeLoaderFactory<T> : IParseTreeLoaderFactory where T : IParseTreeLoader
    {
        private readonly ExportFactory<T> _loaderFactory;

        protected GenericParseTreeLoaderFactory(ExportFactory<T> loaderFactory)
        {
            _loaderFactory = loaderFactory;
        }

        public abstract bool CanHandleVersion(ApplicationVersion version);

        public IParseTreeLoader CreateLoader()
        {
            return _loaderFactory.CreateExport().Value;
        }
    }
}
