/*
 * One selection across the view transition animation lists: Scope, set on the panel, is inherited by the
 * lists; a list with IsShared selects the provider's SelectedItem when it holds it (else nothing) and makes
 * the item the user selects the provider's SelectedItem.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Jaldanex.Guide.Studio.Animation.ViewModel;

namespace Jaldanex.Guide.Studio.Animation.View
{
    public static class SharedSelection
    {
        /// <summary>
        /// Because the property Inherits, setting Scope once on a panel reaches every list inside
        /// it.
        /// </summary>
        public static readonly DependencyProperty ScopeProperty = DependencyProperty.RegisterAttached(
            "Scope", typeof(IVtaSelectionProvider), typeof(SharedSelection), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static readonly DependencyProperty IsSharedProperty = DependencyProperty.RegisterAttached(
            "IsShared", typeof(bool), typeof(SharedSelection), new PropertyMetadata(false, OnIsSharedChanged));

        /// <summary>
        /// This private attached property stores each list's own PropertyChanged delegate, so that
        /// Detach can unsubscribe exactly that delegate from the provider.
        /// </summary>
        private static readonly DependencyProperty HandlerProperty = DependencyProperty.RegisterAttached(
            "Handler", typeof(PropertyChangedEventHandler), typeof(SharedSelection));

        /// <summary>
        /// This flag is static and shared by all lists. It stays true while Synchronize sets
        /// SelectedItem, so the SelectionChanged that this causes does not write back to the
        /// provider.
        /// </summary>
        private static bool _synchronizing;

        public static IVtaSelectionProvider GetScope(DependencyObject d) => (IVtaSelectionProvider)d.GetValue(ScopeProperty);

        public static void SetScope(DependencyObject d, IVtaSelectionProvider value) => d.SetValue(ScopeProperty, value);

        public static bool GetIsShared(DependencyObject d) => (bool)d.GetValue(IsSharedProperty);

        public static void SetIsShared(DependencyObject d, bool value) => d.SetValue(IsSharedProperty, value);

        private static void OnIsSharedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var list = (ListBox)d;
            // The provider is reached through the inherited Scope only once the list is loaded,
            // and the list lets go of it on unload.
            list.Loaded += (sender, args) => Attach(list);
            list.Unloaded += (sender, args) => Detach(list);
            list.SelectionChanged += OnSelectionChanged;
        }

        private static void Attach(ListBox list)
        {
            // Detaching first keeps a list that is loaded repeatedly from subscribing more than
            // once.
            Detach(list);
            if (GetScope(list) is INotifyPropertyChanged provider)
            {
                PropertyChangedEventHandler handler = (sender, e) =>
                {
                    // Only a change of SelectedItem resynchronises the list, and other provider
                    // properties are ignored.
                    if (e.PropertyName == nameof(IVtaSelectionProvider.SelectedItem))
                    {
                        Synchronize(list);
                    }
                };
                provider.PropertyChanged += handler;
                list.SetValue(HandlerProperty, handler);
                // The list takes the provider's current selection as soon as it attaches.
                Synchronize(list);
            }
        }

        private static void Detach(ListBox list)
        {
            // Unsubscribing needs both a stored handler and a provider in Scope. Otherwise nothing
            // is removed.
            if (list.GetValue(HandlerProperty) is PropertyChangedEventHandler handler && GetScope(list) is INotifyPropertyChanged provider)
            {
                provider.PropertyChanged -= handler;
                list.ClearValue(HandlerProperty);
            }
        }

        private static void Synchronize(ListBox list)
        {
            object selected = GetScope(list)?.SelectedItem;
            _synchronizing = true;
            // An item that the list does not hold clears its selection. For example, choosing an
            // item in one list deselects every other list.
            list.SelectedItem = selected != null && list.Items.Contains(selected) ? selected : null;
            _synchronizing = false;
        }

        private static void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var list = (ListBox)sender;
            // Only additions are forwarded, so a deselection with no added item leaves the
            // provider unchanged. An added item that is not an IViewTransitionAnimationViewModel
            // sets the provider's SelectedItem to null.
            if (!_synchronizing && e.AddedItems.Count > 0 && GetScope(list) is IVtaSelectionProvider provider)
            {
                provider.SelectedItem = e.AddedItems[0] as IViewTransitionAnimationViewModel;
            }
        }
    }
}
