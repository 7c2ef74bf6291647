// Stand-in for the Studio editor (host program, not in this repository): what the script editor knows of a
// script found in a search: the script function of a found place, its owner and place, the context a script
// editor opens with, and the editor's texts.
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Script;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Editor.Script
{
    /// <summary>A line and column (from 1) in a text.</summary>
    public struct TextLocation
    {
        public TextLocation(int line, int column)
        {
            Line = line;
            Column = column;
        }

        public int Line { get; }

        public int Column { get; }
    }

    public static class ScriptUtils
    {
        /// <summary>The script of the part: the part itself or the script a text place lies in; else null.</summary>
        public static IScriptFunction GetScriptFunction(IModelPart part)
        {
            return part as IScriptFunction ?? (part as TextLocationPart)?.Parent as IScriptFunction;
        }

        /// <summary>The element that owns the script (e.g. a scripted value's datapool item).</summary>
        public static IModelPart GetScriptParent(IScriptFunction scriptFunction)
        {
            IModelElement parent = scriptFunction?.Parent;
            while (parent is IScriptedValue || parent is IScriptedListValue || parent is IConditionalScript)
            {
                parent = parent.Parent;
            }

            return parent;
        }

        public static TextLocation GetLocation(IModelPart part)
        {
            return (part as TextLocationPart)?.Location ?? new TextLocation(1, 1);
        }
    }

    public class ScriptFunctionEditorContext
    {
        public ScriptFunctionEditorContext(IScriptFunction scriptFunction, IWidget contextWidget, IProjectContext projectContext)
        {
            ScriptFunction = scriptFunction;
            ContextWidget = contextWidget;
            ProjectContext = projectContext;
        }

        public IScriptFunction ScriptFunction { get; }

        public IWidget ContextWidget { get; }

        public IProjectContext ProjectContext { get; }
    }

    public static class Resources
    {
        public static string ScriptEditor_ReadScript => "Read";
        public static string ScriptEditor_WriteScript => "Write";
        public static string ScriptEditor_LengthScript => "Length";
        public static string ScriptEditor_OnTriggerScript => "On trigger";
    }
}
