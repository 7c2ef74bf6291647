// Stand-in for Xceed AvalonDock: the contents a layout shows. Content is the object shown (a view
// model, presented through its data template); Title names its tab and ContentId identifies it in
// a saved layout.
namespace Xceed.Wpf.AvalonDock.Layout
{
    public abstract class LayoutContent : LayoutElement
    {
        private object _content;
        private string _title;
        private string _contentId;

        public object Content
        {
            get => _content;
            set
            {
                if (_content != value)
                {
                    _content = value;
                    RaisePropertyChanged(nameof(Content));
                }
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                if (_title != value)
                {
                    _title = value;
                    RaisePropertyChanged(nameof(Title));
                }
            }
        }

        public string ContentId
        {
            get => _contentId;
            set
            {
                if (_contentId != value)
                {
                    _contentId = value;
                    RaisePropertyChanged(nameof(ContentId));
                }
            }
        }

        /// <summary>This stand-in shows every content inside the manager; none floats.</summary>
        public bool IsFloating => false;
    }

    public class LayoutDocument : LayoutContent
    {
    }

    /// <summary>
    /// A tool content. When auto-hidden it leaves its pane's tabs and shows as a button in the
    /// manager's auto-hide bar, opening in a popup of the AutoHide sizes.
    /// </summary>
    public class LayoutAnchorable : LayoutContent
    {
        private bool _isAutoHidden;

        public double AutoHideWidth { get; set; }

        public double AutoHideMinWidth { get; set; } = 100;

        public double AutoHideHeight { get; set; }

        public double AutoHideMinHeight { get; set; } = 100;

        public bool IsAutoHidden
        {
            get => _isAutoHidden;
            internal set
            {
                if (_isAutoHidden != value)
                {
                    _isAutoHidden = value;
                    RaisePropertyChanged(nameof(IsAutoHidden));
                    Root?.RaiseUpdated();
                }
            }
        }

        public void ToggleAutoHide()
        {
            IsAutoHidden = !IsAutoHidden;
        }
    }
}
