// Stand-in for the Studio editor (host program, not in this repository): scripts of the model (script
// functions and the values and triggers that hold them) and a place in a script's text as a model part.
using System.ComponentModel;
using Jaldanex.Guide.Studio.Editor.Script;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Model.Elements.Script
{
    public interface IScriptFunction : IModelElement
    {
        string Script { get; }
    }

    /// <summary>A value computed by a script run on a trigger.</summary>
    public interface IConditionalScript : IModelElement
    {
        IScriptFunction OnTrigger { get; }
    }

    /// <summary>A datapool value read and written by scripts.</summary>
    public interface IScriptedValue : IModelElement
    {
        IScriptFunction Read { get; }
        IScriptFunction Write { get; }
        IScriptFunction OnTrigger { get; }
    }

    public interface IScriptedListValue : IModelElement
    {
        IScriptFunction Read { get; }
        IScriptFunction Write { get; }
        IScriptFunction Length { get; }
        IScriptFunction OnTrigger { get; }
    }

    /// <summary>The list of what triggers a script (datapool items, events, properties).</summary>
    public interface ITriggerList : IModelElement
    {
    }

    /// <summary>A place in the text of a script or trigger list; its parent is the script or list.</summary>
    public class TextLocationPart : IModelPart
    {
        public TextLocationPart(IModelElement parent, TextLocation location)
        {
            Parent = parent;
            Location = location;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IModelElement Parent { get; }

        public TextLocation Location { get; }
    }

    public static class ScriptFunctionExtensions
    {
        /// <summary>The widget the script runs for: the nearest widget above it, or null.</summary>
        public static IWidget GetContextWidget(this IScriptFunction scriptFunction)
        {
            return scriptFunction.GetNearest<IWidget>();
        }
    }
}
