// Stand-in for System.Windows.Interactivity (Blend SDK): Interaction.GetBehaviors and
// BehaviorCollection. Each object gets its own collection on first request; a behavior added to
// it is attached to that object and a removed one is detached.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/expression/2010/interactivity", "i")]

namespace System.Windows.Interactivity
{
    public static class Interaction
    {
        // XAML reaches the collection through GetBehaviors, so the property is registered under the
        // name "ShadowBehaviors" to keep XAML from setting it directly.
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, behaviors);
                behaviors.Attach(obj);
            }
            return behaviors;
        }
    }

    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly List<Behavior> _attached = new List<Behavior>();

        internal BehaviorCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        public DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject associatedObject)
        {
            AssociatedObject = associatedObject;
            Synchronize();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Synchronize();
        }

        // Compares the items with those attached so far, so Add, Remove, Replace and Clear all
        // end with exactly the current items attached.
        private void Synchronize()
        {
            if (AssociatedObject == null)
            {
                return;
            }
            foreach (var behavior in _attached.Except(this).ToList())
            {
                _attached.Remove(behavior);
                behavior.Detach();
            }
            foreach (var behavior in this.Except(_attached).ToList())
            {
                _attached.Add(behavior);
                behavior.Attach(AssociatedObject);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }
    }
}
