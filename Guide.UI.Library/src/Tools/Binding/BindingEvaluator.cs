/*
 * Reads the value at a PropertyPath on any object by binding a private dependency property to it
 * one way and returning the result.
 */
using System.Windows;
using System.Windows.Data;

namespace Jaldanex.Guide.Ui.Tools.Binding
{
    public class BindingEvaluator : DependencyObject
    {
        private static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(object), typeof(BindingEvaluator));

        private readonly PropertyPath _path;

        private object Target
        {
            get { return GetValue(TargetProperty); }
        }

        public BindingEvaluator(PropertyPath path)
        {
            _path = path;
        }

        public object Evaluate(object source)
        {
            var binding = new System.Windows.Data.Binding
            {
                Mode = BindingMode.OneWay,
                Path = _path,
                Source = source
            };
            // Each call replaces the previous binding. A path that does not resolve leaves the
            // property at its default, null.
            BindingOperations.SetBinding(this, TargetProperty, binding);
            return Target;
        }
    }
}
