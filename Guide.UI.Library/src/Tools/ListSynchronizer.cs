/*
 * Keeps two IList instances holding the same items in the same order, optionally converting each
 * item through an IValueConverter: Convert from source to target, ConvertBack the other way. The
 * Synchronize methods make a full copy in either direction. With AutoSync on, the class also
 * listens to CollectionChanged on whichever lists raise it and replays each add, move, remove,
 * replace or reset on the other list. While replaying, it unsubscribes from the list it writes to,
 * so the write does not bounce back.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Windows.Data;

namespace Jaldanex.Guide.Ui.Tools
{
    public sealed class ListSynchronizer
    {
        private readonly IList _source;
        private readonly IList _target;
        private readonly IValueConverter _converter;

        private bool _autoSync;
        public bool AutoSync
        {
            get { return this._autoSync; }
            set
            {
                if (this._autoSync != value)
                {
                    // The flag is set before StartListening and cleared after StopListening,
                    // because both return early while AutoSync is false; the other order would
                    // subscribe or unsubscribe nothing.
                    if (value == true)
                    {
                        this._autoSync = true;
                        this.StartListening();
                    }
                    else
                    {
                        this.StopListening();
                        this._autoSync = false;
                    }
                }
            }
        }

        public ListSynchronizer(IList source, IList target, IValueConverter converter = null)
        {
            if (source == null ||
                target == null)
            {
                // Both lists are required. The converter may be null, in which case items are
                // copied unchanged.
                throw new ArgumentNullException();
            }

            this._autoSync = false;
            this._source = source;
            this._target = target;
            this._converter = converter;
        }

        public void SynchronizeSourceToTarget()
        {
            this.Synchronize(this._source, this._target, this.GetSourceToTargetConvertFunction());
        }

        public void SynchronizeTargetToSource()
        {
            this.Synchronize(this._target, this._source, this.GetTargetToSourceConvertFunction());
        }

        private void Synchronize(IList source, IList target, Func<object, Type, object, CultureInfo, object> converter)
        {
            // With AutoSync off, both listening calls do nothing. With it on, pausing keeps the
            // Clear and Add calls from firing handlers that would copy them back.
            this.StopListening();
            this.ResetItems(source, target, null, converter);
            this.StartListening();
        }

        private Func<object, Type, object, CultureInfo, object> GetSourceToTargetConvertFunction()
        {
            if (this._converter != null)
            {
                return this._converter.Convert;
            }

            return null;
        }
        private Func<object, Type, object, CultureInfo, object> GetTargetToSourceConvertFunction()
        {
            if (this._converter != null)
            {
                return this._converter.ConvertBack;
            }

            return null;
        }

        private void OnCollectionChanged(object source, NotifyCollectionChangedEventArgs args)
        {
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    this.DoAction(source, args, this.AddItems);
                    break;
                case NotifyCollectionChangedAction.Move:
                    this.DoAction(source, args, this.MoveItems);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    this.DoAction(source, args, this.RemoveItems);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    this.DoAction(source, args, this.ReplaceItems);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    this.DoAction(source, args, this.ResetItems);
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        private void DoAction(object source, NotifyCollectionChangedEventArgs args, Action<IList, IList, NotifyCollectionChangedEventArgs, Func<object, Type, object, CultureInfo, object>> action)
        {
            // A reference comparison decides the direction: events from the source list go to the
            // target through Convert, and anything else goes to the source through ConvertBack.
            var isSource = source == this._source;
            var changedList = isSource ? this._source : this._target;
            var otherList = isSource ? this._target : this._source;
            var func = isSource ?
                this.GetSourceToTargetConvertFunction() : this.GetTargetToSourceConvertFunction();

            this.StopListening(otherList);
            action.Invoke(changedList, otherList, args, func);
            this.StartListening(otherList);
        }

        private object ConvertItem(object value, Func<object, Type, object, CultureInfo, object> convertFunc)
        {
            var result = value;

            if (convertFunc != null)
            {
                // Converters receive null for the target type, the parameter and the culture, so
                // they must not rely on those.
                result = convertFunc.Invoke(result, null, null, null);
            }

            return result;
        }

        private void AddItems(IList source, IList target, NotifyCollectionChangedEventArgs args, Func<object, Type, object, CultureInfo, object> convertFunc)
        {
            var count = args.NewItems.Count;

            for (var index = 0; index < count; index++)
            {
                // Items land at consecutive indexes starting at NewStartingIndex, so the two lists
                // must already match in length and order.
                var insertIndex = args.NewStartingIndex + index;
                target.Insert(insertIndex, this.ConvertItem(args.NewItems[index], convertFunc));
            }
        }

        private void MoveItems(IList source, IList target, NotifyCollectionChangedEventArgs args, Func<object, Type, object, CultureInfo, object> convertFunc)
        {
            // A move is a remove at OldStartingIndex followed by an insert at NewStartingIndex.
            // For one item moved from 0 to 2, this is RemoveAt(0) then Insert(2, item), and the
            // item is converted again.
            this.RemoveItems(source, target, args, convertFunc);
            this.AddItems(source, target, args, convertFunc);
        }

        private void RemoveItems(IList source, IList target, NotifyCollectionChangedEventArgs args, Func<object, Type, object, CultureInfo, object> convertFunc)
        {
            var count = args.OldItems.Count;

            for (var index = 0; index < count; index++)
            {
                // The same index is removed each time because later items shift down;
                // OldStartingIndex 3 with two old items removes what were positions 3 and 4.
                target.RemoveAt(args.OldStartingIndex);
            }
        }

        private void ReplaceItems(IList source, IList target, NotifyCollectionChangedEventArgs args, Func<object, Type, object, CultureInfo, object> convertFunc)
        {
            var count = args.NewItems.Count;

            for (var index = 0; index < count; index++)
            {
                var replaceIndex = index + args.NewStartingIndex;
                // Replaced items are overwritten in place, so the target keeps its length.
                target[replaceIndex] = this.ConvertItem(args.NewItems[index], convertFunc);
            }
        }

        private void ResetItems(IList source, IList target, NotifyCollectionChangedEventArgs args, Func<object, Type, object, CultureInfo, object> convertFunc)
        {
            // args is not used here. Synchronize passes null, and on a Reset event the whole
            // target is rebuilt from the list that changed.
            target.Clear();

            foreach (var item in source)
            {
                target.Add(this.ConvertItem(item, convertFunc));
            }
        }

        private void StartListening()
        {
            this.StartListening(this._source);
            this.StartListening(this._target);
        }

        private void StartListening(IList list)
        {
            if (!this.AutoSync)
            {
                return;
            }

            // Lists that do not raise CollectionChanged are not watched, so changes to them are
            // copied only by an explicit Synchronize call.
            if (list is INotifyCollectionChanged incc)
            {
                incc.CollectionChanged += this.OnCollectionChanged;
            }
        }

        private void StopListening()
        {
            this.StopListening(this._source);
            this.StopListening(this._target);
        }

        private void StopListening(IList list)
        {
            if (!this.AutoSync)
            {
                return;
            }

            if (list is INotifyCollectionChanged incc)
            {
                incc.CollectionChanged -= this.OnCollectionChanged;
            }
        }
    }
}
