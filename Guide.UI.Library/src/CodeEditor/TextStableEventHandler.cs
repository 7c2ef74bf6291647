namespace Jaldanex.Guide.Ui.CodeEditor
{
    /// <summary>
    /// Handler of the CodeEditor.TextStable routed event.
    /// </summary>
    public delegate void TextStableEventHandler(object sender, TextStableEventArgs e);
}
