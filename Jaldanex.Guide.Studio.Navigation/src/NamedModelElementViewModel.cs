/*
 * Header for a named model element that follows renames of the element. The constructor subscribes
 * to the element's PropertyChanged and copies its name into Name and into a Comparable used for
 * natural-order sorting; Dispose removes that subscription. Filtering always tests the element's
 * current name, and highlighting stores the query for the view.
 */
using Jaldanex.Guide.Interop;
using System;
using System.ComponentModel;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Ui.Misc;
using Jaldanex.Guide.Ui.Mvvm;
using Prism.Commands;
using Prism.Logging;
using Prism.Mvvm;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    public class NamedModelElementViewModel : ViewModel, IFilterableHeader, IDisposable
    {
        public INamedModelElement Element { get; }

        private FilterQuery _query;
        public FilterQuery Query
        {
            get => _query;
            private set => SetProperty(ref _query, value);
        }

        private string _name;
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        private ICommand _renameCommand;
        public ICommand RenameCommand
        {
            get => _renameCommand;
            set => SetProperty(ref _renameCommand, value);
        }

        private IComparable _comparable;
        public IComparable Comparable
        {
            get => _comparable;
            private set => SetProperty(ref _comparable, value);
        }

        public NamedModelElementViewModel(INamedModelElement element)
        {
            Element = element;
            Comparable = new Comparer(Element.Name);
            Name = Element.Name;
            Element.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// The finalizer passes false, so it never touches Element; the subscription is removed
        /// only by an explicit Dispose.
        /// </summary>
        ~NamedModelElementViewModel()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Element.PropertyChanged -= OnPropertyChanged;
            }
        }

        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // The property name is matched ignoring case. Both values are refreshed from the
            // element, and because a new Comparer instance is made, a change notification for
            // Comparable is raised on every rename.
            if (string.IsNullOrEmpty(args.PropertyName) || args.PropertyName.Equals(nameof(Name), StringComparison.InvariantCultureIgnoreCase))
            {
                Name = Element.Name;
                Comparable = new Comparer(Element.Name);
            }
        }

        public bool Filter(FilterQuery query)
        {
            // Uses Element.Name rather than Name, because Name has a public setter and can differ
            // from the element's name.
            return FilterUtils.Filter(Element.Name, query);
        }

        public void HighlightFilter(FilterQuery query)
        {
            Query = query;
        }

        public override string ToString()
        {
            return Name;
        }

        private class Comparer : IComparable
        {
            private readonly string _name;

            public Comparer(string name)
            {
                _name = name;
            }

            /// <summary>
            /// StrCmpLogicalW compares digit runs as numbers, so "Item2" sorts before "Item10". Any
            /// object that is not a Comparer, null included, is ranked below this one.
            /// </summary>
            public int CompareTo(object obj)
            {
                if (!(obj is Comparer comparerObj))
                {
                    return 1;
                }
                return WinApi.StrCmpLogicalW(_name, comparerObj._name);
            }
        }
    }
}
