/*
 * Groups the animation list built for a source with one list for each template taken from its
 * hierarchy, and combines their `HasItems` into one flag. Every list comes from the supplied
 * `CreateVtaListViewModel` factory with this object as parent. `NotificationService` registrations
 * on every list recompute `HasItems` whenever any list reports a change of its own `HasItems`.
 * `Dispose` unregisters all the lists and then disposes them.
 */
namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    using Jaldanex.Guide.Studio.Model.Elements;
    using Jaldanex.Guide.Studio.Model.Elements.Widget;
    using Jaldanex.Guide.Studio.Utilities;
    using Jaldanex.Guide.Ui.Mvvm;
    using Jaldanex.Guide.Utilities;

    internal class VtaListHierarchyViewModel : ViewModel, IVtaListHierarchyViewModel
    {
        private bool _hasItems;

        public VtaListHierarchyViewModel(WidgetOrTemplate source, CreateVtaListViewModel factory)
        {
            // The source's own list, created before the hierarchy lists.
            this.Animations = factory(source, this);
            // A null old source and the list as new source subscribes; `Dispose` swaps them to
            // unsubscribe.
            NotificationService.Register(null, this.Animations, this.OnHasItemsChanged);

            // A widget keeps every template of its hierarchy, while a template drops the first
            // entry of its hierarchy through `Skip(1)`.
            var derivedTemplates = source.Match(w => w.GetTemplateHierarchy(), t => t.GetTemplateHierarchy().Skip(1));

            // `ToList` makes sure the same instances are registered, iterated and later disposed;
            // a lazy query would call the factory again on each pass.
            this.DerivedAnimations = derivedTemplates.Select(t => factory(WidgetOrTemplate.FromTemplate(t), this)).ToList();
            foreach (IVtaListViewModel derivedAnimation in this.DerivedAnimations)
            {
                NotificationService.Register(null, derivedAnimation, this.OnHasItemsChanged);
            }

            this.UpdateHasItems();

            // The main list starts expanded when any list, including itself, is already expanded.
            this.Animations.IsExpanded = this.GetAllAnimations().Any(d => d.IsExpanded);
        }

        public IVtaListViewModel Animations { get; }

        public IEnumerable<IVtaListViewModel> DerivedAnimations { get; }

        public bool HasItems
        {
            get => this._hasItems;
            private set => this.SetProperty(ref this._hasItems, value);
        }

        public void Dispose()
        {
            NotificationService.Register(this.Animations, null, this.OnHasItemsChanged);
            this.Animations.Dispose();

            foreach (IVtaListViewModel derivedAnimation in this.DerivedAnimations)
            {
                NotificationService.Register(derivedAnimation, null, this.OnHasItemsChanged);
            }

            ListUtils.DisposeEnumerable(this.DerivedAnimations);
        }

        private void OnHasItemsChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes are ignored, so only `HasItems` updates trigger a recount.
            if (e.PropertyName == nameof(IVtaListViewModel.HasItems))
            {
                this.UpdateHasItems();
            }
        }

        private void UpdateHasItems()
        {
            // True when at least one list, either the main one or a derived one, has items; with
            // no derived lists this equals `Animations.HasItems`.
            this.HasItems = this.GetAllAnimations().Any(d => d.HasItems);
        }

        private IEnumerable<IVtaListViewModel> GetAllAnimations()
        {
            // The main list is yielded before the derived ones.
            yield return this.Animations;
            foreach (IVtaListViewModel derivedAnimation in this.DerivedAnimations)
            {
                yield return derivedAnimation;
            }
        }
    }
}
