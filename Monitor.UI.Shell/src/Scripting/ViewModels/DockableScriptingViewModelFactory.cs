/*
 * MEF-exported docking factory for the scripting panel. It takes its title from the resources and
 * uses a fixed content id base. The constructor builds one ScriptingComponentViewModel from the
 * imported scripting and script-file services. CreateComponent then returns that same instance on
 * every call, so every request for the panel shares one view model and its state.
 */
using Jaldanex.Guide.Monitor.Ui.Docking;
using Jaldanex.Guide.Monitor.Ui.Components.Scripting.Utilities;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Monitor.Scripting;
using Jaldanex.Guide.Monitor.Service;

namespace Jaldanex.Guide.Monitor.Ui.Scripting.ViewModels
{
    [Export(typeof(IDockableComponentFactory))]
    public class DockableScriptingViewModelFactory : IDockableComponentFactory
    {
        /// <summary>
        /// Internal, so other code in the assembly can match the content id of the scripting panel.
        /// </summary>
        internal const string SCRIPTING_CONTENT_ID = "scripting_content_id";
        private readonly IScriptingService _scriptingService;
        private readonly ILoggerService _loggerService;
        private readonly IScriptFileService _scriptFileService;
        private readonly ScriptingComponentViewModel _scriptingComponentViewModel;

        [ImportingConstructor]
        public DockableScriptingViewModelFactory(IScriptingService scriptingService, ILoggerService loggerService, IScriptFileService scriptFileService)
        {
            _scriptingService = scriptingService;
            _loggerService = loggerService;
            _scriptFileService = scriptFileService;
            Title = Resources.ScriptingViewTitle;
            ContentIdBase = SCRIPTING_CONTENT_ID;
            // Created eagerly during MEF composition, before any panel is requested.
            _scriptingComponentViewModel = new ScriptingComponentViewModel(_scriptingService, _scriptFileService);
        }

        public string ContentIdBase
        {
            get; private set;
        }

        public string Title
        {
            get; private set;
        }

        public IDockableComponentViewModel CreateComponent()
        {
            // Returns the same instance on every call, so this factory never creates a second
            // scripting view model.
            return _scriptingComponentViewModel;
        }
    }
}
