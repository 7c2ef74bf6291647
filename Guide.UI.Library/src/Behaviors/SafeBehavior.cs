using System.Windows;
using System.Windows.Interactivity;

namespace Jaldanex.Guide.Ui.Behaviors
{
    /// <summary>
    /// A behavior whose set-up runs while its element is loaded: OnSetUp when the element is (or
    /// becomes) loaded, OnCleanUp when it unloads or the behavior detaches. Each runs once per
    /// load, so elements that are unloaded and loaded again (tabs, virtualized rows) do not leak
    /// or double their handlers.
    /// </summary>
    public abstract class SafeBehavior<T> : Behavior<T> where T : FrameworkElement
    {
        private bool _isSetUp;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += OnLoaded;
            AssociatedObject.Unloaded += OnUnloaded;
            if (AssociatedObject.IsLoaded)
            {
                SetUp();
            }
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= OnLoaded;
            AssociatedObject.Unloaded -= OnUnloaded;
            CleanUp();
            base.OnDetaching();
        }

        protected virtual void OnSetUp()
        {
        }

        protected virtual void OnCleanUp()
        {
        }

        private void OnLoaded(object sender, RoutedEventArgs e) => SetUp();

        private void OnUnloaded(object sender, RoutedEventArgs e) => CleanUp();

        private void SetUp()
        {
            if (_isSetUp)
            {
                return;
            }
            _isSetUp = true;
            OnSetUp();
        }

        private void CleanUp()
        {
            if (!_isSetUp)
            {
                return;
            }
            _isSetUp = false;
            OnCleanUp();
        }
    }
}
