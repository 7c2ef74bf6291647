namespace Jaldanex.Guide.Ui.CodeEditor.CodeCompletion
{
    /// <summary>
    /// What a code editor is editing (a script, an expression, ...), handed to the completion
    /// provider with each request.
    /// </summary>
    public interface ICodeEditorContext
    {
    }
}
