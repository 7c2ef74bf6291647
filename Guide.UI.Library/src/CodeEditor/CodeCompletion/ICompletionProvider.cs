using System.Collections.Generic;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;

namespace Jaldanex.Guide.Ui.CodeEditor.CodeCompletion
{
    /// <summary>
    /// Supplies the completion entries of a code editor.
    /// </summary>
    public interface ICompletionProvider
    {
        /// <summary>
        /// The entries offered at the offset of the document; null or empty opens no window.
        /// </summary>
        IEnumerable<ICompletionData> GetCompletionData(ICodeEditorContext context, TextDocument document, int offset);
    }
}
