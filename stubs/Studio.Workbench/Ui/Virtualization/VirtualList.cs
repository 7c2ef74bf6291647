// Stand-in for the Studio editor (host program, not in this repository): virtual lists, the Studio's
// lists of many model parts whose view models load only when the view shows them. The list holds one
// light item per part, follows the parts' list, and gives each item's view model (Data) on first use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using Prism.Mvvm;

namespace Jaldanex.Guide.Ui.Virtualization
{
    public interface IVirtualList<TData, TItem> : IEnumerable<TItem>, IDisposable where TItem : VirtualListItem<TData> where TData : class
    {
        /// <summary>A new view of the list, to sort and filter.</summary>
        ICollectionView CreateView();
    }

    public abstract class VirtualListItem<T> : BindableBase, IDisposable where T : class
    {
        private Task<T> _loading;
        private T _data;

        public bool IsLoaded => _data != null;

        /// <summary>The item's view model; reading it starts the loading, and the property tells when it is there.</summary>
        public T Data
        {
            get
            {
                if (_data == null && _loading == null)
                {
                    GetDataAsync();
                }

                return _data;
            }
        }

        public Task<T> GetDataAsync()
        {
            if (_loading == null)
            {
                _loading = LoadAsync();
            }

            return _loading;
        }

        public virtual void Dispose()
        {
            if (_data != null)
            {
                DisposeData(_data);
                _data = null;
            }
        }

        protected abstract Task<T> LoadDataAsync();

        protected virtual void DisposeData(T data)
        {
            (data as IDisposable)?.Dispose();
        }

        private async Task<T> LoadAsync()
        {
            T data = await LoadDataAsync();
            _data = data;
            OnPropertyChanged(nameof(Data));
            OnPropertyChanged(nameof(IsLoaded));
            return data;
        }
    }

    public class VirtualList<TData, TItem> : ObservableCollection<TItem>, IVirtualList<TData, TItem>
        where TItem : VirtualListItem<TData> where TData : class
    {
        public delegate TItem ItemLoader(object part);

        private readonly IList _parts;
        private readonly ItemLoader _loader;
        private readonly bool _ownsParts;
        private readonly Dictionary<TItem, object> _partOf = new Dictionary<TItem, object>();

        /// <param name="ownsParts">Whether the list disposes the parts' list with itself.</param>
        public VirtualList(IList parts, ItemLoader loader, bool ownsParts)
        {
            _parts = parts;
            _loader = loader;
            _ownsParts = ownsParts;
            foreach (object part in parts)
            {
                Add(CreateItem(part));
            }

            if (parts is INotifyCollectionChanged observable)
            {
                observable.CollectionChanged += OnPartsChanged;
            }
        }

        public ICollectionView CreateView()
        {
            return new ListCollectionView(this);
        }

        public void Dispose()
        {
            if (_parts is INotifyCollectionChanged observable)
            {
                observable.CollectionChanged -= OnPartsChanged;
            }

            foreach (TItem item in this)
            {
                item.Dispose();
            }

            if (_ownsParts)
            {
                (_parts as IDisposable)?.Dispose();
            }
        }

        /// <summary>Keeps an item for every part: new parts get items, items of removed parts are disposed.</summary>
        private void OnPartsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var parts = _parts.Cast<object>().ToList();
            foreach (TItem item in this.Where(item => !parts.Contains(PartOf(item))).ToList())
            {
                Remove(item);
                _partOf.Remove(item);
                item.Dispose();
            }

            for (int index = 0; index < parts.Count; index++)
            {
                if (index >= Count || !Equals(PartOf(this[index]), parts[index]))
                {
                    TItem existing = this.FirstOrDefault(item => Equals(PartOf(item), parts[index]));
                    if (existing != null)
                    {
                        Move(IndexOf(existing), index);
                    }
                    else
                    {
                        Insert(index, CreateItem(parts[index]));
                    }
                }
            }
        }

        private TItem CreateItem(object part)
        {
            TItem item = _loader(part);
            _partOf[item] = part;
            return item;
        }

        private object PartOf(TItem item) => _partOf.TryGetValue(item, out object part) ? part : null;
    }

    public static class VirtualListBuilder
    {
        /// <param name="ownsParts">Whether the virtual list disposes the parts' list (e.g. a list that follows the model) with itself.</param>
        public static VirtualList<TData, TItem> Create<TData, TItem, TPart>(IList<TPart> parts,
            VirtualList<TData, TItem>.ItemLoader loader, bool ownsParts = false)
            where TItem : VirtualListItem<TData> where TData : class
        {
            return new VirtualList<TData, TItem>(parts as IList ?? parts.ToList(), loader, ownsParts);
        }
    }
}
