/*
 * Editor subclass whose constructor applies syntax highlighting taken from a new
 * HighlightingStrategy.
 */
using Jaldanex.Guide.Ui.Controls;

namespace Jaldanex.Guide.Monitor.Ui.Components.Scripting.Utilities
{
    internal class ScriptOutputEditor : CodeEditor
    {
        public ScriptOutputEditor() : base()
        {
            // Only the strategy's Highlighting value is kept; the strategy object itself is not
            // stored.
            SyntaxHighlighting = new HighlightingStrategy().Highlighting;
        }
    }
}
