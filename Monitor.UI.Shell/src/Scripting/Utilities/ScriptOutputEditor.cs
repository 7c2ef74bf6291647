/*
 * AvalonEdit TextEditor subclass for script output. It applies the highlighting from
 * HighlightingStrategy when constructed. Because it re-declares Text backed by a dependency
 * property, the editor's content can be set through data binding. It also implements
 * INotifyPropertyChanged through RaisePropertyChanged.
 */
using ICSharpCode.AvalonEdit;
using System.ComponentModel;
using System.Windows;

namespace Jaldanex.Guide.Monitor.Ui.Scripting.Utilities
{
    /// <summary>
    /// Script output control. 
    /// </summary>
    public class ScriptOutputEditor : TextEditor, INotifyPropertyChanged
    {
        #region Constructor

        public ScriptOutputEditor()
        {
            SyntaxHighlighting = new HighlightingStrategy().Highlighting;
        }
        #endregion

        #region Dependency property
        /// <summary>
        /// The callback copies each new bound value into the editor's document. The binding is
        /// one-way in practice: typing does not update this dependency property, because the Text
        /// setter writes to base.Text and never calls SetValue.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
              DependencyProperty.Register("Text", typeof(string), typeof(ScriptOutputEditor),
                                          new PropertyMetadata((obj, args) =>
                                              {
                                                  var target = (ScriptOutputEditor)obj;
                                                  target.Text = (string)args.NewValue;
                                              }));

        /// <summary>
        /// Registered without metadata, so the editor does not react when this value changes.
        /// </summary>
        public static readonly DependencyProperty ProjectContextProperty =
              DependencyProperty.Register("ProjectContext", typeof(ScriptOutputEditor), typeof(ScriptOutputEditor));
        #endregion

        #region Text

        public ScriptOutputEditor ProjectContext
        {
            get { return (ScriptOutputEditor)GetValue(ProjectContextProperty); }
            set { SetValue(ProjectContextProperty, value); }
        }

        /// <summary>
        /// Hides the base Text with new, so code that holds a TextEditor reference still uses the
        /// base member directly.
        /// </summary>
        public new string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        #endregion
      
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name, but only when at least one handler is
        /// subscribed.
        /// </summary>
        public void RaisePropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
