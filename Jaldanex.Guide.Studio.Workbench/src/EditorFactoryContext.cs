using System;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.ModelPath;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Workbench
{
    /// <summary>
    /// An instance of this class is supposed to be registered with a <see cref="IEditorFactoryFactory"/>. It provides
    /// the <see cref="IEditorFactory"/> functionality for a single editor instance.
    /// </summary>
    public class EditorFactoryContext : IEditorFactoryContext
    {
        private readonly IProjectContext _projectContext;
        private readonly Func<IProjectContext, ModelPath, IEditorViewModel> _createEditor;

        /// <summary>
        /// Gets the content associated with this factory context.
        /// </summary>
        public ModelPath Content { get; private set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="projectContext">The project context the editor is used with.</param>
        /// <param name="content">The content opened in the editor.</param>
        /// <param name="createEditor">The function returns the instantiated editor.</param>
        /// <exception cref="ArgumentNullException"><paramref name="content"/> or <paramref name="createEditor"/> is <c>null</c>.</exception>
        public EditorFactoryContext(IProjectContext projectContext, ModelPath content, Func<IProjectContext, ModelPath, IEditorViewModel> createEditor)
        {
            Precondition.IsNotNull(content, "content");
            Precondition.IsNotNull(createEditor, "createEditor");

            _projectContext = projectContext;
            _createEditor = createEditor;
            Content = content;
        }

        /// <summary>
        /// Gets (creates) the editor instance.
        /// </summary>
        /// <returns>The editor instance.</returns>
        public IEditorViewModel CreateEditor()
        {
            return _createEditor(_projectContext, Content);
        }
    }
}
