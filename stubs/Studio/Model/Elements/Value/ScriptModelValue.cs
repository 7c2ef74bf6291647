// Stand-in for the Studio editor (host program, not in this repository): scripted and multi-font values,
// and whether a value can become a script and back.
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Model.Elements.Value
{
    /// <summary>A value computed by a script.</summary>
    public class ScriptModelValue : ModelValue
    {
        public ScriptModelValue(string script)
        {
            Script = script;
        }

        public string Script { get; }
    }

    /// <summary>A font value with one font per script system.</summary>
    public class MultiFontModelValue : ModelValue
    {
        public MultiFontModelValue(IEnumerable<ModelValue> fonts)
        {
            Fonts = fonts.ToList();
        }

        public IList<ModelValue> Fonts { get; }
    }

    public enum ModelValueScriptConversionType
    {
        NotPossible,
        SingleLine,
        Multiline
    }

    public interface IModelValueVisitor<out T>
    {
        T Visit(ModelValue value);
    }

    /// <summary>Whether a value can be turned into a script (and a script back into values): a list makes a multi-line script.</summary>
    public class ModelValueScriptConversionVisitor : IModelValueVisitor<ModelValueScriptConversionType>
    {
        public ModelValueScriptConversionVisitor(IProjectContext projectContext)
        {
        }

        public ModelValueScriptConversionType Visit(ModelValue value)
        {
            switch (value)
            {
                case StringModelValue _:
                case IntModelValue _:
                case FloatModelValue _:
                case BoolModelValue _:
                    return ModelValueScriptConversionType.SingleLine;
                case ListModelValue _:
                    return ModelValueScriptConversionType.Multiline;
                case ScriptModelValue script:
                    return script.Script.Contains("\n") ? ModelValueScriptConversionType.Multiline : ModelValueScriptConversionType.SingleLine;
                default:
                    return ModelValueScriptConversionType.NotPossible;
            }
        }
    }

    public static class ModelValueExtensions
    {
        public static T Accept<T>(this ModelValue value, IModelValueVisitor<T> visitor)
        {
            return visitor.Visit(value);
        }
    }
}
