/*
 * Converts the scripting view model's script locations to and from a plain PersistencyData object
 * for storing and restoring. DataType reports the type that Load expects and Save returns. Load
 * casts the state and appends each stored path that is not already listed. Save copies at most the
 * first ten locations into a new PersistencyData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Monitor.Ui.Docking;
using Jaldanex.Guide.Monitor.Ui.Shell;
using Jaldanex.Guide.Monitor.Ui.Scripting.Utilities;
using Prism.Commands;

namespace Jaldanex.Guide.Monitor.Ui.Scripting.ViewModels
{
    /// <summary>
    /// Restore and save persistency values for <see cref="ScriptingComponentViewModel"/>.
    /// </summary>
    public static class ScriptingViewModelPersistency
    {
        public static Type DataType
        {
            get { return typeof(PersistencyData); }
        }

        public static void Load(object persistencyState, ScriptingComponentViewModel viewModel)
        {
            // A state of another type throws InvalidCastException here. A null state, or a null
            // StoredScriptLocations, makes the foreach throw NullReferenceException.
            PersistencyData data = (PersistencyData)persistencyState;

            foreach (var loc in data.StoredScriptLocations)
            {
                AddToLastUsedLocations(viewModel, loc);
            }
        }

        private static void AddToLastUsedLocations(ScriptingComponentViewModel viewModel,
            PersistencyData.ScriptLocation scriptLocation)
        {
            // Paths are compared with string ==, which is ordinal and case-sensitive. Loading
            // "C:\a" twice keeps one entry, but "c:\a" would be added as well.
            if (viewModel.ScriptLocations.Any(currLocation => currLocation.Path == scriptLocation.Path))
                return;

            // update one after another, since otherwise the UI thread might not update the control
            viewModel.ScriptLocations.Add(new ScriptLocation { Path = scriptLocation.Path });
        }

        public static object Save(ScriptingComponentViewModel viewModel)
        {
            List<ScriptLocation> scriptLocations = viewModel.ScriptLocations.ToList();
            // Take keeps collection order, so with 12 locations the first 10 are saved and the
            // last 2 are dropped. With fewer than 10, all are saved.
            List<PersistencyData.ScriptLocation> storedScriptLocations = GetRecentLocations(scriptLocations, 10);

            return new PersistencyData
            {
                StoredScriptLocations = storedScriptLocations
            };
        }

        private static List<PersistencyData.ScriptLocation> GetRecentLocations(List<ScriptLocation> scriptLocations, int locationsToSave)
        {
            return scriptLocations
                .Take(locationsToSave)
                .Select(location => new PersistencyData.ScriptLocation { Path = location.Path })
                .ToList();
        }

        /// <summary>
        /// Separate from the view-model ScriptLocation type. Only Path is carried across.
        /// </summary>
        public class PersistencyData
        {
            public List<ScriptLocation> StoredScriptLocations { get; set; }

            public class ScriptLocation
            {
                public string Path { set; get; }
            }
        }
    }
}
