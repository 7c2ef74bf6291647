/*
 * Loads a project saved by an older application version and returns it as a parse tree. It builds
 * a fresh in-memory object database, reads the file into it, migrates it to the current
 * application version, and then walks the result into parse tree nodes. The three steps are
 * chained as LanguageExt Either values, so each runs only if the previous one succeeded, and the
 * first failure is returned as a one-item error list. All three steps work on the same view, so
 * their order matters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.Persistence.Load.Tree;
using Jaldanex.Guide.Utilities;
using log4net;
using LanguageExt;

namespace Jaldanex.Guide.Studio.Persistence.Load
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class LegacyParseTreeLoader : IParseTreeLoader
    {
        private readonly IObjectDatabaseFactory _databaseFactory;
        private readonly ILegacyLoadService _loadService;
        private readonly ILegacyMigrationController _migrationController;
        private readonly ILegacyParseTreeBuilder _legacyParseTreeBuilder;

        [ImportingConstructor]
        public LegacyParseTreeLoader(IObjectDatabaseFactory databaseFactory,
                                     ILegacyLoadService loadService,
                                     ILegacyMigrationController migrationController,
                                     ILegacyParseTreeBuilder legacyParseTreeBuilder)
        {
            _databaseFactory = databaseFactory;
            _loadService = loadService;
            _migrationController = migrationController;
            _legacyParseTreeBuilder = legacyParseTreeBuilder;
        }

        public Task<Either<IEnumerable<LoadError>, ParsedObject>> LoadParseTree(
                ApplicationVersion storedVersion,
                string projectFile,
                IEnumerable<IStorageDataSource> sources,
                IParseTreeFactory parseTreeFactory,
                IParseTreeMetadata metadata)
        {
            // Each call starts from an empty database, so separate loads share no database state.
            var view = CreateObjectDatabase();

            // The query syntax binds over Either: the versions bound from load and migrate serve
            // only to sequence the steps, and any Left short-circuits the rest.
            var result =
                from originalVersion in LoadData(storedVersion, projectFile, view)
                from migratedVersion in Migrate(storedVersion, projectFile, view)
                from parseTree in ConvertToParseTree(parseTreeFactory, projectFile, view)
                select parseTree;

            // All the work happens synchronously, and then the already completed task is returned.
            return Task.FromResult(result);
        }

        private IUpdatingObjectDatabaseView CreateObjectDatabase()
        {
            var database = _databaseFactory.CreateDatabase();
            var controller = _databaseFactory.CreateController(database);
            var updatingView = _databaseFactory.CreateUpdatingView(controller);
            return updatingView;
        }

        private Either<IEnumerable<LoadError>, IVersion> LoadData(ApplicationVersion storedVersion, string projectFile,
                IObjectDatabaseView view)
        {
            try
            {
                _loadService.Load(view, projectFile, storedVersion);
                // The last entry of the version history is the state just loaded. Checking it out
                // makes the view show that state before migration reads it.
                var originalVersion = view.Controller.Database.VersionHistory.Last();
                view.Checkout(originalVersion);
                return Prelude.Right(originalVersion);
            }
            catch (PersistenceLoadException ex)
            {
                // Only PersistenceLoadException becomes an error result here; any other exception
                // thrown while loading propagates out of LoadParseTree.
                return Prelude.Left<IEnumerable<LoadError>>(HandleException(ex, projectFile));
            }
        }

        private Either<IEnumerable<LoadError>, IVersion> Migrate(ApplicationVersion storedVersion, string projectFile, IObjectDatabaseView view)
        {
            var currentVersion = ApplicationVersion.GetCurrentApplicationVersion();

            try
            {
                var migratedVersion = _migrationController.Migrate(storedVersion, currentVersion, view, projectFile);
                return Prelude.Right(migratedVersion);
            }
            catch (Exception ex)
            {
                return Prelude.Left<IEnumerable<LoadError>>(HandleException(ex, projectFile));
            }
        }

        private Either<IEnumerable<LoadError>, ParsedObject> ConvertToParseTree(IParseTreeFactory parseTreeFactory, string projectFile, IObjectDatabaseView view)
        {
            try
            {
                var parseTree = _legacyParseTreeBuilder.Build(view, parseTreeFactory);
                // The ParsedObject converts implicitly to a Right value.
                return parseTree;
            }
            catch (Exception ex)
            {
                return Prelude.Left<IEnumerable<LoadError>>(HandleException(ex, projectFile));
            }
        }

        /// <summary>
        /// Logs the exception and wraps it as a single LoadError located at the project file, with
        /// no position inside it.
        /// </summary>
        private static IEnumerable<LoadError> HandleException(Exception ex, string file)
        {
            LogManager.GetLogger(typeof(LegacyParseTreeLoader)).Error(ex.Message, ex);
            var location = Location.FileOnly(file);
            var error = LoadErrors.FromException(ex, location);
            return new[] { error };
        }
    }
}
