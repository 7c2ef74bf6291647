/*
 * Wraps a script method for binding, exposing its class and method names and a running flag whose
 * changes raise PropertyChanged through BindableBase.
 */
using Prism.Mvvm;

namespace Jaldanex.Guide.Monitor.Ui.Scripting.ViewModels
{
    /// <summary>
    /// View model for <see cref="Jaldanex.Guide.Monitor.Scripting.Model.ScriptMethod"/>, which contains the information, whether the script is
    /// currently running.
    /// </summary>
    public class ScriptMethodViewModel : BindableBase
    {
        public ScriptMethodViewModel(Jaldanex.Guide.Monitor.Scripting.Model.ScriptMethod scriptMethod, bool isRunning = false)
        {
            // Set before anyone can subscribe, so no listener sees this initial value as a change.
            IsRunning = isRunning;
            ScriptMethod = scriptMethod;
        }

        public string ClassName
        {
            // Read through ScriptMethod on every access, so a null scriptMethod only throws when a
            // name is read.
            get { return ScriptMethod.Class.Name; }
        }

        public string MethodName
        {
            get { return ScriptMethod.Method.Name; }
        }

        public Jaldanex.Guide.Monitor.Scripting.Model.ScriptMethod ScriptMethod { get; private set; }

        public bool IsRunning
        {
            get { return _isRunning; }
            // The literal name must match the property for bindings to refresh.
            set { SetProperty(ref _isRunning, value, "IsRunning"); }
        }

        private bool _isRunning;
    }
}
