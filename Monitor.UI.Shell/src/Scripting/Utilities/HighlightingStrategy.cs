/*
 * Provides the syntax highlighting definition for script output. It is loaded once and shared
 * through AvalonEdit's global HighlightingManager.
 */
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using System.Reflection;
using System.Windows;
using System.Windows.Resources;

namespace Jaldanex.Guide.Monitor.Ui.Scripting.Utilities
{
    internal class HighlightingStrategy
    {
        private const string MONITOR_SCRIPT_OUTPUT_SYNTAX_NAME = "MonitorScriptOutput";
        private IHighlightingDefinition _highlighting;

        public IHighlightingDefinition Highlighting
        {
            get
            {
                // Loaded on first access and cached in the field; later reads return the same
                // definition.
                return _highlighting ?? (_highlighting = Load());
            }
        }

        private IHighlightingDefinition Load()
        {
            // A definition already registered under this name, for example by an earlier instance,
            // is reused instead of being parsed again.
            IHighlightingDefinition syntax = HighlightingManager.Instance.GetDefinition(MONITOR_SCRIPT_OUTPUT_SYNTAX_NAME);
            if (syntax != null)
            {
                return syntax;
            }

            return LoadFromAssembly();
        }

        private IHighlightingDefinition LoadFromAssembly()
        {
            var name = Assembly.GetExecutingAssembly().GetName().Name;
            // The XSHD file is read as a WPF pack resource of this assembly, addressed by the
            // assembly's short name.
            var path = $"pack://application:,,,/{name};component/Ui/Scripting/Utilities/MonitorScriptOutputSyntax.xml";
            StreamResourceInfo info = Application.GetResourceStream(new System.Uri(path));

            IHighlightingDefinition syntax;
            using (var stream = info.Stream)
            using (var reader = System.Xml.XmlReader.Create(stream))
            {
                syntax = HighlightingLoader.Load(reader, HighlightingManager.Instance);
            }
            // Registered with no file extensions, so it can be found by name only.
            HighlightingManager.Instance.RegisterHighlighting(MONITOR_SCRIPT_OUTPUT_SYNTAX_NAME, new string[] { }, syntax);
            return syntax;
        }
    }
}
