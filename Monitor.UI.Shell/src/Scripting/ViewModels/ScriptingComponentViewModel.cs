/*
 * Turns a user-chosen script file into a list of runnable methods, runs one at a time, and reports
 * progress as timestamped output. A selection compiles the file through the scripting service,
 * fills ScriptMembers, records the path at the front of ScriptLocations and then watches the file,
 * so later changes, renames and deletions recompile or clear the list. Start and stop share one
 * command: while a run is awaited, IsScriptRunning and the running row's flag stay set until the
 * run's finally block resets them. Every status line passes through this instance as its own
 * logger, and LogMessage raises MessageLogged with formatted text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;
using Jaldanex.Guide.Monitor.Scripting;
using Jaldanex.Guide.Monitor.Scripting.Model;
using Jaldanex.Guide.Monitor.Scripting.Output;
using Jaldanex.Guide.Monitor.Ui.Components.Scripting.Utilities;
using Jaldanex.Guide.Monitor.Ui.Docking;
using Jaldanex.Guide.Monitor.Ui.Persistency;
using Jaldanex.Guide.Ui.Mvvm;
using ScriptMethod = Jaldanex.Guide.Monitor.Scripting.Model.ScriptMethod;
using Severity = Jaldanex.Guide.Monitor.Scripting.Output.Severity;
using System.Windows;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor.Ui.Scripting.ViewModels
{
    public class ScriptingComponentViewModel : ViewModel, IPersistency, IScriptLogger, IMessageLogged, IScriptingComponentViewModel
    {
        #region CommandMethods

        internal async Task SelectScriptFile()
        {
            // Nothing happens when the dialog is cancelled, returns no name, or returns the file
            // already shown. Otherwise the reload hint is cleared and the start/stop state is
            // turned off before compiling.
            FileSelectionResult result = _scriptFileService.GetFileFromUser();
            if (result.Success == true)
            {
                if (result.FileName != null && DisplayedScriptFileName != result.FileName)
                {
                    HasReloadIndicated = false;
                    SetFileSelectedStateTo(false);
                    await ScriptSelectionChanged(new ScriptLocation { Path = result.FileName });
                }
            }
            return;
        }

        private async Task ScriptSelectionChanged(ScriptLocation location)
        {
            string selectedLocation = location.Path;

            if (selectedLocation == null || DisplayedScriptFileName == selectedLocation)
            {
                return;
            }

            // Watching of the previous file stops before compiling. DisplayedScriptFileName is set
            // only afterwards, by AddToLocations, so during the build it still holds the old path.
            // The new path is listed and watched even if the build failed.
            await OnFileSelected(selectedLocation);
            AddToLocations(selectedLocation);
        }

        #endregion

        #region Interfaces: IDockableComponentViewModel

        public void Dispose()
        {
        }

        #endregion

        #region Interfaces: IMessageLogged

        public event EventHandler<MessageLoggedArgs> MessageLogged;
        #endregion

        #region Interfaces: IPersistency
        public Type DataType => ScriptingViewModelPersistency.DataType;

        public void RestorePersistentState(object persistencyState)
        {
            ScriptingViewModelPersistency.Load(persistencyState, this);
        }

        public event EventHandler<EventArgs> ClearMessages;

        public object CreatePersistentState()
        {
            return ScriptingViewModelPersistency.Save(this);
        }
        #endregion

        #region Interfaces: IScriptLogger

        /// <summary>
        /// Each token is replaced in turn: "%time" becomes HH:mm:ss.fff, "%severity" becomes a
        /// five-character tag, and "[%message]" is replaced together with its brackets.
        /// </summary>
        private static string _scriptOutputFormat = "[%time] [%severity] [%message]";

        public void LogMessage(string message, Severity severity)
        {
            DateTime timestamp = DateTime.Now;

            StringBuilder formattedMessage = new StringBuilder(_scriptOutputFormat);

            string formatedTime = String.Format("{0:HH:mm:ss.fff}", timestamp);
            // For example, an Info message "Build started: a.cs" logged at 14:03:07.125 becomes
            // "[14:03:07.125] [INFO ] Build started: a.cs" followed by a newline.
            formattedMessage = formattedMessage.Replace("%time", formatedTime);
            // The message is inserted before the severity token is replaced, so any "%severity"
            // text inside the message is replaced as well.
            formattedMessage = formattedMessage.Replace("[%message]", message);

            // A severity outside these four cases leaves the literal "%severity" token in the
            // line.
            switch (severity)
            {
                case Severity.Info:
                    formattedMessage = formattedMessage.Replace("%severity", "INFO ");
                    break;
                case Severity.Warning:
                    formattedMessage = formattedMessage.Replace("%severity", "WARN ");
                    break;
                case Severity.Error:
                    formattedMessage = formattedMessage.Replace("%severity", "ERROR");
                    break;
                case Severity.Write:
                    formattedMessage = formattedMessage.Replace("%severity", "WRITE");
                    break;
            }
            formattedMessage.AppendLine();

            LogUnformatted(formattedMessage.ToString());
        }

        public void LogUnformatted(string message)
        {
            MessageLogged.Raise(this, new MessageLoggedArgs(message));
        }

        #endregion

        #region Private Methods

        private void AddToLocations(string fileName)
        {
            // A path already in the list is not added again or moved, but it still becomes the
            // displayed file.
            if (!ScriptLocations.Any(location => location.Path == fileName))
            {
                ScriptLocations.Insert(0, new ScriptLocation { Path = fileName });
            }
            DisplayedScriptFileName = fileName;
        }

        private void DisplayMembers(IEnumerable<ScriptMethod> scriptMethods)
        {
            foreach (ScriptMethod scriptMethod in scriptMethods)
                ScriptMembers.Add(new ScriptMethodViewModel(scriptMethod, false));
        }

        private void OnScriptChanged(object sender, ScriptChangeEventArgs args)
        {
            // The script has rebuilt a changed file, or lost it; the watcher callbacks touch bound
            // collections, so they are marshalled onto the UI dispatcher.
            Application.Current.Dispatcher.Invoke(async () =>
            {
                if (args.ChangeType == ScriptChangeEventArgs.ScriptChangeType.Deleted)
                {
                    RemoveScriptInfos();
                    return;
                }
                ShowScriptMembers();
                await ShowPopup();
            });
        }

        internal async Task ShowPopup()
        {
            // While the hint is already shown, further reloads neither restart nor extend it. For
            // example, a second change 2 s after the first still lets the hint disappear 5.5 s
            // after the first.
            if (!HasReloadIndicated)
            {
                HasReloadIndicated = true;
                await Task.Delay(TimeSpan.FromSeconds(5.5));
                HasReloadIndicated = false;
            }
        }

        internal void RenameLocation(string oldPath, string newPath)
        {
            // The entry is replaced at its own index, so the recent-files order is kept. The
            // displayed name changes only when the old path was listed.
            if (ScriptLocations.Any(location => location.Path == oldPath))
            {
                ScriptLocation oldLocation = ScriptLocations.FirstOrDefault(location => location.Path == oldPath);
                int oldLocationIndex = ScriptLocations.IndexOf(oldLocation);
                DisplayedScriptFileName = newPath;
                ScriptLocations[oldLocationIndex] = new ScriptLocation { Path = newPath };
            }
        }

        private void RemoveScriptInfos()
        {
            ScriptMembers.Clear();
            SetFileSelectedStateTo(false);
        }

        private async Task OnFileSelected(string fileName)
        {
            // The script logs the build and its errors itself; on success the old members are
            // replaced, the first one is selected and the start/stop state is turned on.
            try
            {
                await _script.LoadScriptAsync(fileName);
                ShowScriptMembers();
            }
            catch (Exception ex)
            {
                RemoveScriptInfos();
                _scriptOutputLogger.LogError(ex.Message);
            }
        }

        private void ShowScriptMembers()
        {
            ScriptMembers.Clear();
            DisplayMembers(_script.ScriptMethods);
            SetInitialIndex();
            SetFileSelectedStateTo(ScriptMembers.Count > 0);
        }

        private void SetInitialIndex()
        {
            // With an empty list SelectedIndex keeps its previous value.
            if (ScriptMembers.Count > 0)
            {
                SelectedIndex = 0;
            }
        }

        private void CheckSelectionState(bool selectedState)
        {
            if (selectedState)
            {
                SetFileSelectedStateTo(true);
            }
        }

        private void SetFileSelectedStateTo(bool value)
        {
            IsFileSelected = value;
            // Bound controls are told to re-query the start/stop command's availability whenever
            // the file state changes.
            _startStopScriptCommand.RaiseCanExecuteChanged();
        }

        internal Task StartStopScript()
        {
            // One command toggles the run. A running script is stopped, a compiled file starts the
            // selected method, and otherwise nothing happens. Task.FromResult(0) serves as an
            // already completed task.
            if (IsScriptRunning)
            {
                StopScript();
                return Task.FromResult(0);
            }
            else if (IsFileSelected)
            {
                return StartScript();
            }

            return Task.FromResult(0);
        }

        private async Task StartScript()
        {
            try
            {
                IsScriptRunning = true;
                UpdateIsRunning(IsScriptRunning, SelectedIndex);
                // The index is remembered so that the finally block resets the same row, even if
                // the user changes the selection while the script runs.
                _lastSelectedIndex = SelectedIndex;
                // An out-of-range SelectedIndex throws here and is then logged through
                // HandleException like any other failure.
                ScriptMethod scriptMethod = ScriptMembers[SelectedIndex].ScriptMethod;
                await _script.StartScriptAsync(scriptMethod);
            }
            catch (TargetInvocationException ex)
            {
                // Exceptions thrown inside an invoked method arrive wrapped, so only the inner
                // exception is reported.
                HandleException(ex.InnerException);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            finally
            {
                // This runs after success, failure or cancellation alike; the script has written its
                // closing line. It clears both the running flag and the row's indicator.
                IsScriptRunning = false;
                UpdateIsRunning(IsScriptRunning, _lastSelectedIndex);
            }
        }

        private void StopScript()
        {
            try
            {
                // Only the row flag is cleared here. IsScriptRunning stays true until
                // StartScript's awaited call returns and its finally block runs.
                UpdateIsRunning(false, _lastSelectedIndex);
                _script.AbortScriptExecution();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void UpdateIsRunning(bool isRunning, int selectedIndex)
        {
            // The guard covers -1 and indexes left stale when a reload has shrunk or cleared
            // ScriptMembers.
            if (selectedIndex < 0 || selectedIndex >= ScriptMembers.Count)
            {
                return;
            }

            ScriptMembers[selectedIndex].IsRunning = isRunning;
        }

        private void HandleException(Exception ex)
        {
            // Aggregates are flattened recursively, so each inner exception is reported on its
            // own.
            if (ex is AggregateException)
            {
                foreach (var inner in ((AggregateException)ex).InnerExceptions)
                {
                    HandleException(inner);
                }

                return;
            }

            // The script reports its own execution errors. Here a TaskCanceledException logs
            // nothing, and every other type, including its subclasses, logs the full ToString with
            // a trailing blank line.
            if (ex.GetType() != typeof(TaskCanceledException))
            {
                _scriptOutputLogger.LogError("Exception occured");
                LogUnformatted(ex.ToString());
                LogUnformatted(Environment.NewLine);
            }
        }

        private void ClearScriptOutputs()
        {
            // ClearMessages lets listeners that built text from MessageLogged clear it.
            ClearMessages.Raise(this, EventArgs.Empty);
        }

        #endregion

        #region Member Variables

        /// <summary>
        /// This field is kept typed as DelegateCommand so that RaiseCanExecuteChanged can be called
        /// on it, and StartStopScriptCommand exposes the same instance.
        /// </summary>
        private readonly DelegateCommand _startStopScriptCommand;

        private readonly IScriptingService _scriptingService;

        private readonly IScript _script;

        private readonly IScriptFileService _scriptFileService;

        /// <summary>
        /// The constructor points this at the instance itself, so status lines and script output
        /// share one formatting and event path.
        /// </summary>
        private readonly IScriptLogger _scriptOutputLogger;

        private bool _isScriptRunning;
        private bool _isFileSelected;
        private bool _hasReloadIndicated;
        private string _displayedScriptFileName;
        /// <summary>
        /// This is the row index of the script started last. It is used to reset or stop that row
        /// independently of the current selection.
        /// </summary>
        private int _lastSelectedIndex;

        private int _selectedIndex;
        #endregion

        #region Properties
        public ObservableCollection<ScriptLocation> ScriptLocations { get; private set; }

        public ObservableCollection<ScriptMethodViewModel> ScriptMembers { get; private set; }

        public ICommand SelectScriptFileCommand { get; private set; }

        public ICommand StartStopScriptCommand { get; private set; }

        public ICommand ScriptSelectionChangedCommand { get; private set; }

        public ICommand RemoveAllScriptOutputs { get; private set; }

        public bool IsScriptRunning
        {
            get
            {
                return _isScriptRunning;
            }
            private set { SetProperty(ref _isScriptRunning, value); }
        }

        public bool HasReloadIndicated
        {
            get
            {
                return _hasReloadIndicated;
            }
            // The setter is public, so the reload hint can also be cleared from outside, as
            // SelectScriptFile does before a new selection.
            set { SetProperty(ref _hasReloadIndicated, value); }
        }

        internal bool IsFileSelected
        {
            get
            {
                return _isFileSelected;
            }
            set { SetProperty(ref _isFileSelected, value); }
        }

        public string DisplayedScriptFileName
        {
            get
            {
                return _displayedScriptFileName;
            }
            // Selection and reload logic compare this path to incoming paths to skip re-selection
            // of the shown file and to decide whether a missing file clears the members.
            set { SetProperty(ref _displayedScriptFileName, value); }
        }

        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set { SetProperty(ref _selectedIndex, value); }
        }

        #endregion

        public ScriptingComponentViewModel(
            IScriptingService scriptingService,
            IScriptFileService scriptFileService)
        {
            ScriptMembers = new ObservableCollection<ScriptMethodViewModel>();
            ScriptLocations = new ObservableCollection<ScriptLocation>();

            _scriptingService = scriptingService;
            _scriptFileService = scriptFileService;

            SelectScriptFileCommand = new DelegateCommand(async () => await SelectScriptFile());
            // The async lambdas are not awaited by the commands. Each method therefore handles and
            // logs its own failures.
            ScriptSelectionChangedCommand = new DelegateCommand<ScriptLocation>(async x => await ScriptSelectionChanged(x));

            _startStopScriptCommand = new DelegateCommand(async () => await StartStopScript());
            StartStopScriptCommand = _startStopScriptCommand;

            RemoveAllScriptOutputs = new DelegateCommand(ClearScriptOutputs);

            // This must be set before any command runs, since every logging call goes through it.
            _scriptOutputLogger = this;
            _script = _scriptingService.CreateScript(this);
            _script.ScriptChanged += OnScriptChanged;
        }
    }
}
