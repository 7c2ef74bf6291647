/*
 * Supplies the AvalonEdit highlighting definition for script output and loads it at most once per
 * instance. Load first asks the global HighlightingManager for a definition under the fixed name.
 * Only if none is registered does it read the XSHD resource from this assembly, parse it and
 * register it, so later instances find the registered definition.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Resources;
using System.Xml;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;

namespace Jaldanex.Guide.Monitor.Ui.Components.Scripting.Utilities
{
    internal class HighlightingStrategy
    {
        private const string MONITOR_SCRIPT_OUTPUT_SYNTAX_NAME = "MonitorScriptOutput";

        private IHighlightingDefinition _highlighting;
        public IHighlightingDefinition Highlighting
        {
            get
            {
                // Cached on first access; if loading throws, nothing is cached and the next access
                // tries again.
                return _highlighting ?? (_highlighting = Load());
            }
        }

        private IHighlightingDefinition Load()
        {
            IHighlightingDefinition highlighting = HighlightingManager.Instance.GetDefinition(MONITOR_SCRIPT_OUTPUT_SYNTAX_NAME);
            if (highlighting != null)
            {
                return highlighting;
            }
            return LoadFromAssembly();
        }

        private IHighlightingDefinition LoadFromAssembly()
        {
            string assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
            // The pack URI names the executing assembly, so the syntax file is looked up among
            // that assembly's resources.
            string uri = string.Format("pack://application:,,,/{0};component/Ui/Components/Scripting/Utilities/MonitorScriptOutputSyntax.xml", assemblyName);
            StreamResourceInfo resourceInfo = Application.GetResourceStream(new Uri(uri));
            using (Stream stream = resourceInfo.Stream)
            using (XmlReader reader = XmlReader.Create(stream))
            {
                IHighlightingDefinition result = HighlightingLoader.Load(reader, HighlightingManager.Instance);
                // Registered with no file extensions, so the definition can only be found by its
                // name.
                HighlightingManager.Instance.RegisterHighlighting(MONITOR_SCRIPT_OUTPUT_SYNTAX_NAME, new string[] {}, result);

                return result;
            }
        }
    }
}
