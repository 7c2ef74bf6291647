/*
 * Upgrades a loaded project's object database by running every imported migration step whose
 * source version is not older than the loaded version. Steps are grouped by source version, and
 * the groups run in ascending order. Each step walks the database in its own transaction, and the
 * view is checked out at that transaction's version before the next step runs. Objects marked
 * through MarkAsDeleted collect in a shared set; after each group they are removed by an
 * ObjectTreeDeleter walk in one extra transaction. The migration logger is started before the run,
 * told whether it succeeded, and finalized on both outcomes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Migration.From674;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration
{
    /// <summary>
    /// MEF exports this class only under ILegacyMigrationController, even though it also implements
    /// IMigrationControllerInternal.
    /// </summary>
    [Export(typeof(ILegacyMigrationController))]
    internal class LegacyMigrationController : IMigrationControllerInternal, ILegacyMigrationController
    {
        /// <summary>
        /// Holds every imported step; Migrate filters them for each run by the loaded version.
        /// </summary>
        private readonly IEnumerable<IMigrationStep> _migrationSteps;
        /// <summary>
        /// Holds the ids marked by MarkAsDeleted. Because it is a set, marking the same object
        /// twice deletes it once. It fills up during a group's steps and is emptied by
        /// DeleteMarkedObjects.
        /// </summary>
        private readonly ISet<ObjectId> _objectsToDelete;
        private readonly IMigrationLogger _migrationLogger;


        [ImportingConstructor]
        public LegacyMigrationController(
            [ImportMany] IEnumerable<IMigrationStep> migrationSteps,
            [Import] IMigrationLogger logger)
        {
            _migrationSteps = migrationSteps;
            _migrationLogger = logger;
            _objectsToDelete = new HashSet<ObjectId>();
        }


        /// <summary>
        /// Returns the version checked out after the last group ran. If no step applies, it returns
        /// the view's current version unchanged.
        /// </summary>
        public IVersion Migrate(
            ApplicationVersion loadedVersion,
            ApplicationVersion currentVersion,
            IObjectDatabaseView view,
            string projectFile)
        {
            // An empty project file name also raises ArgumentNullException, which is thrown
            // without a parameter name.
            if (loadedVersion == null || currentVersion == null || view == null || string.IsNullOrEmpty(projectFile))
            {
                throw new ArgumentNullException();
            }

            try
            {
                // StartLogging must run first: it clears messages left over from an earlier run
                // and stores the project path that FinalizeLogging later uses to build the log
                // file name.
                _migrationLogger.StartLogging(projectFile, loadedVersion.ToShortVersion().ToString(), currentVersion.ToShortVersion().ToString());
                Migrate(loadedVersion, view);
                _migrationLogger.IsMigratedWithSuccess(true);
            }
            catch (Exception)
            {
                // The failure is recorded before rethrowing so the written log ends with "could
                // not be migrated". The bare throw keeps the original stack trace.
                _migrationLogger.IsMigratedWithSuccess(false);
                throw;
            }
            finally
            {
                // Runs in finally, so the log file is written after both success and failure.
                _migrationLogger.FinalizeLogging();
            }
            return view.CheckedOutVersion;
        }

        private void Migrate(ApplicationVersion loadedVersion, IObjectDatabaseView view)
        {
            // For example, with steps whose source versions are A < B < C and a loaded version B,
            // the B and C steps are kept. Group B runs first, then group C.
            var migrationSteps = FilterMigrationSteps(loadedVersion);
            var migrationStepsSorted = SortMigrationSteps(migrationSteps);

            foreach (var stepsGroup in migrationStepsSorted)
            {
                MigrateObjects(view, stepsGroup.Key, stepsGroup);
                // Deletion happens once per group, after all its steps. Checking out the result
                // lets the next group see the database without the deleted objects.
                var version = DeleteMarkedObjects(view);
                view.Checkout(version);
            }
        }

        private void MigrateObjects(IObjectDatabaseView view, ApplicationVersion sourceVersion, IEnumerable<IMigrationStep> steps)
        {
            // Only the group for this one source version is sorted by Order. Every other group
            // runs its steps in the order the import supplied them.
            if (sourceVersion == DefinedMigrationVersions.SourceVersion674)
            {
                steps = steps.OrderBy(GetOrder);
            }

            foreach (var step in steps)
            {
                var version = MigrateObjects(view, step);
                view.Checkout(version);
            }
        }

        private static int GetOrder(IMigrationStep step)
        {
            // Steps that do not implement IOrderedMigrationStep sort as 0. OrderBy is stable, so
            // orders 2, none and -1 run as -1, none, 2.
            return step is IOrderedMigrationStep orderedStep ? orderedStep.Order : 0;
        }

        private IVersion MigrateObjects(IObjectDatabaseView view, IMigrationStep step)
        {
            // Each step gets its own transaction named "migration", so the next step starts from
            // the version this one produced.
            using (var tx = view.BeginTransaction("migration"))
            {
                MigrateObjects(step, tx);
                // The finalize hook runs after the walk has finished, while the step's transaction
                // is still open.
                FinalizeMigration(step);
                // The version is read before the using block disposes the transaction.
                return tx.Version;
            }
        }

        private void MigrateObjects(IMigrationStep step, ITransaction tx)
        {
            var walker = new MigrationObjectDatabaseWalker(this, tx, step, _migrationLogger);
            walker.Walk();
        }

        private static void FinalizeMigration(IMigrationStep step)
        {
            if (step is IFinalMigrationStep migrationStep)
            {
                migrationStep.FinalizeMigration();
            }
        }

        private IVersion DeleteMarkedObjects(IObjectDatabaseView view)
        {
            // A transaction is begun even when no object was marked.
            using (var tx = view.BeginTransaction("migration"))
            {
                var walker = new ObjectTreeDeleter(view, tx);
                foreach (var objectId in _objectsToDelete)
                {
                    walker.Walk(objectId);
                }

                // Clearing the set means the next group deletes only the objects marked during its
                // own steps.
                _objectsToDelete.Clear();
                return tx.Version;
            }
        }

        public void MarkAsDeleted(IMigrationObject obj)
        {
            // Only the id is kept. A null object throws NullReferenceException here.
            _objectsToDelete.Add(obj.Id);
        }

        private IEnumerable<IMigrationStep> FilterMigrationSteps(ApplicationVersion loadedVersion)
        {
            // The filter is lazy and compares with ApplicationVersion's >= operator, so steps
            // whose source version equals the loaded version are included.
            return _migrationSteps.Where(step => step.SourceVersion >= loadedVersion);
        }

        private IEnumerable<IGrouping<ApplicationVersion, IMigrationStep>> SortMigrationSteps(
            IEnumerable<IMigrationStep> steps)
        {
            // Groups are ordered by ascending source version.
            return steps.GroupBy(step => step.SourceVersion).OrderBy(group => group.Key);
        }
    }
}
