/*
 * Keeps a bounded, shared cache of thumbnail bitmaps for scene widgets and re-renders them in the
 * background. RequestThumbnail and ReleaseThumbnail count how many callers are showing each scene.
 * While any are shown, a repeating task keeps running ContinuousUpdate through the action limiter.
 * Each pass drops dead scenes when the checked-out version changed, then ranks items by
 * visibility, use and insertion order. Items within the size limit are re-rendered only if their
 * bitmap is empty or their object tree changed between versions. Items beyond the limit are
 * dropped or, if still shown, have their bitmap cleared. Locking Cache guards all item state, and
 * bitmaps are written through the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Change;
using Jaldanex.Guide.Studio.Target.Integration.Scene;
using Jaldanex.Guide.Studio.TaskManager;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Target.Integration.Rendering
{
    [Export(typeof(IThumbnailCache))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ThumbnailCache : IThumbnailCache
    {
        private readonly IDispatcher _dispatcher;
        private readonly ITaskManager _taskManager;
        /// <summary>
        /// Guards _continuousTask so only one delayed continuous update is scheduled at a time;
        /// when both locks are needed it is taken before the Cache lock.
        /// </summary>
        private readonly object _continuousTaskLock;
        private readonly Channel _channel;
        private readonly ActionLimiter<object> _actionLimiter;
        private readonly IAction _continuousUpdateAction;
        private Task _continuousTask;
        private IProjectContext _projectCtx;
        private IVersion _oldVersion;
        private ISceneRenderer _sceneRenderer;
        /// <summary>
        /// Sum of all items' Visible counts; the repeating update stops rescheduling itself once
        /// this drops to 0 or below.
        /// </summary>
        private int _visible;

        internal IDictionary<ObjectId, CachedItem> Cache { get; }
        internal CacheConfiguration Configuration { get; set; }

        [ImportingConstructor]
        public ThumbnailCache(IDispatcher dispatcher, ITaskManager taskManager)
        {
            Precondition.IsNotNull(dispatcher, nameof(dispatcher));
            Precondition.IsNotNull(taskManager, nameof(taskManager));

            _dispatcher = dispatcher;
            _taskManager = taskManager;

            Cache = new Dictionary<ObjectId, CachedItem>();
            Configuration = CacheConfiguration.Default;

            _continuousTaskLock = new object();
            _channel = new Channel(Channel.ChannelPriority.High, false);
            _visible = 0;

            _actionLimiter = new ActionLimiter<object>(taskManager);
            // Each run triggers the update through the limiter and then schedules the next run,
            // forming a self-renewing loop until nothing is visible.
            _continuousUpdateAction = new DelegateAction(() =>
            {
                _actionLimiter.PerformAction();
                KeepContinuousUpdateAlive();
            }, "Continuous update", CancellationToken.None, false);
        }

        /// <summary>
        /// Binds the cache to a project context and its scene renderer. A repeated call with the
        /// same context does nothing. If the model has no scene renderer, _projectCtx stays unset,
        /// so the next request with that context tries again.
        /// </summary>
        private void Init(IProjectContext projectCtx)
        {
            Precondition.IsNotNull(projectCtx, nameof(projectCtx));

            if (projectCtx == _projectCtx)
            {
                return;
            }

            _sceneRenderer = projectCtx.RuntimeModel.GetSceneRenderer();
            if (_sceneRenderer == null)
            {
                return;
            }

            _projectCtx = projectCtx;

            var updateAction = new DelegateAction<object>(() =>
            {
                ContinuousUpdate();
                return null;
            }, "Update cached items", CancellationToken.None, false);

            // The limiter receives the minimum update delay together with the action that runs
            // ContinuousUpdate, so later PerformAction calls go through it rather than updating
            // directly.
            _actionLimiter.Init(Configuration.MinimumUpdateDelay, updateAction);
        }

        /// <summary>
        /// Returns at once with the cached thumbnail object; its bitmap may still be null and is
        /// filled in later on the UI thread once the update pass renders it.
        /// </summary>
        public Thumbnail RequestThumbnail(IWidget scene, IProjectContext projectContext)
        {
            Init(projectContext);

            CachedItem item;

            lock (Cache)
            {
                if (!Cache.TryGetValue(scene.Id, out item))
                {
                    // A new item is ranked after all existing ones until the next update pass
                    // reassigns Order; for example, a fourth item gets Order 3.
                    item = new CachedItem(scene) {Order = Cache.Count};
                    Cache.Add(scene.Id, item);
                }
                else
                {
                    item.Scene = scene;
                }

                // Used counts every request ever made, while Visible and _visible count requests
                // not yet released.
                item.Used++;
                item.Visible++;
                _visible++;
            }

            _actionLimiter.PerformAction();
            StartContinuousUpdate();

            return item.Thumbnail;
        }

        public void MarkThumbnailDirty(Thumbnail thumbnail)
        {
            CachedItem item;

            lock (Cache)
            {
                if (!Cache.TryGetValue(thumbnail.Id, out item))
                {
                    return;
                }
            }

            // Clearing the bitmap is enough to force a re-render: the next pass renders any
            // visible item whose bitmap is null, even if the version did not change.
            SetBitmapInUiThread(item.Thumbnail, null);
            _actionLimiter.PerformAction();
        }

        /// <summary>
        /// Only lowers the visibility counts; the item stays cached until an update pass finds it
        /// beyond the size limit with no visible users.
        /// </summary>
        public void ReleaseThumbnail(Thumbnail thumbnail)
        {
            lock (Cache)
            {
                if (!Cache.TryGetValue(thumbnail.Id, out var item))
                {
                    return;
                }

                item.Visible--;
                _visible--;
            }
        }

        private static WriteableBitmap ScaleBitmapSource(BitmapSource bitmap, double scale)
        {
            var transBitmap = new TransformedBitmap(bitmap, new ScaleTransform(scale, scale));
            var writeableBitmap = new WriteableBitmap(transBitmap);
            return writeableBitmap;
        }

        private TargetBitmap ScaleBitmap(TargetBitmap bitmap)
        {
            if (bitmap == null)
            {
                return null;
            }

            // The limits are doubles, so these are fractional ratios, and Math.Min with 1 means
            // images are only ever shrunk. For a 344 by 200 image the ratios are 0.5 and 0.75, and
            // the smaller one, 0.5, yields 172 by 100.
            var xScale = Math.Min(1, Configuration.MaximumPixelWidth / bitmap.Image.PixelWidth);
            var yScale = Math.Min(1, Configuration.MaximumPixelHeight / bitmap.Image.PixelHeight);

            var scale = Math.Min(xScale, yScale);
            var scaledBitmap = ScaleBitmapSource(bitmap.Image, scale);
            return TargetBitmap.FromWriteableBitmap(scaledBitmap, bitmap.OriginalPixelFormat);
        }

        private void SetBitmapInUiThread(Thumbnail thumbnail, RenderingResult result)
        {
            // Blocks the calling thread until the dispatcher has run SetBitmap.
            _dispatcher.InvokeAsync(() => { SetBitmap(thumbnail, result); }).Wait();
        }

        private void SetBitmap(Thumbnail thumbnail, RenderingResult result)
        {
            var bitmap = result == null ? null : ScaleBitmap(result.Bitmap);
            lock (Cache)
            {
                thumbnail.Bitmap = bitmap;
            }
        }

        private void ContinuousUpdate()
        {
            var currentVersion = _projectCtx.DatabaseView.CheckedOutVersion;

            var versionChanged = UpdateVersion(currentVersion);
            if (versionChanged)
            {
                // Dead scenes are looked for only when the checked-out version differs from the
                // one seen on the previous pass.
                RemoveDeadItems();
            }

            UpdateVisibleItems(currentVersion);
        }

        private bool UpdateVersion(IVersion currentVersion)
        {
            lock (Cache)
            {
                // Versions are compared by reference. The first call, with _oldVersion still null,
                // always reports a change.
                if (_oldVersion != null && _oldVersion == currentVersion)
                {
                    return false;
                }

                _oldVersion = currentVersion;
            }

            return true;
        }

        private void RemoveDeadItems()
        {
            lock (Cache)
            {
                // The list is built first because removing from the dictionary while enumerating
                // its values would throw.
                var deadItems = Cache.Values.Where(item => !item.Scene.IsAlive).ToList();
                foreach (var item in deadItems)
                {
                    RemoveFromCache(item);
                }
            }
        }

        private void UpdateVisibleItems(IVersion currentVersion)
        {
            // The list is a snapshot taken under the lock, so rendering below runs without holding
            // the Cache lock.
            var itemsSortedByPriority = CreatePriorityList();

            foreach (var item in itemsSortedByPriority)
            {
                // Order is the rank just assigned, so with the default size of 100 the top 100
                // ranked items are kept.
                if (item.Order < Configuration.MaximumCacheSize)
                {
                    RenderIfVisibleAndChanged(item, currentVersion);
                }
                else
                {
                    RemoveFromCacheOrReset(item);
                }
            }
        }

        private void StartContinuousUpdate()
        {
            lock (_continuousTaskLock)
            {
                if (_continuousTask != null)
                {
                    return;
                }

                _continuousTask = _taskManager.ExecuteParallelWithDelay(_continuousUpdateAction,
                    Configuration.ContinuousUpdateDelay);
            }
        }

        private void KeepContinuousUpdateAlive()
        {
            lock (_continuousTaskLock)
            {
                lock (Cache)
                {
                    // When nothing is visible the task reference is cleared, so the next
                    // RequestThumbnail call starts a fresh loop through StartContinuousUpdate.
                    if (_visible <= 0)
                    {
                        _continuousTask = null;
                        return;
                    }
                }

                _continuousTask = _taskManager.ExecuteParallelWithDelay(_continuousUpdateAction,
                    Configuration.ContinuousUpdateDelay);
            }
        }

        private void RemoveFromCacheOrReset(CachedItem item)
        {
            if (item == null)
            {
                return;
            }

            lock (Cache)
            {
                // Items nobody is showing are dropped; items still shown stay cached but lose
                // their bitmap, which frees memory and makes them render again if they rise back
                // within the limit.
                if (item.Visible <= 0)
                {
                    RemoveFromCache(item);
                    return;
                }
            }

            SetBitmapInUiThread(item.Thumbnail, null);
        }

        /// <summary>
        /// Callers hold the Cache lock. The key used is the thumbnail id, which was set from the
        /// scene id the item was added under.
        /// </summary>
        private void RemoveFromCache(CachedItem item)
        {
            if (item == null)
            {
                return;
            }

            Cache.Remove(item.Thumbnail.Id);
        }

        private void RenderIfVisibleAndChanged(CachedItem item, IVersion currentVersion)
        {
            IWidget scene;
            IVersion oldVersion;
            bool bitmapIsNull;

            lock (Cache)
            {
                if (item.Visible <= 0)
                {
                    return;
                }

                scene = item.Scene;
                oldVersion = item.Version;
                // The version is recorded before rendering, so the next pass compares against the
                // version this render is based on.
                item.Version = currentVersion;

                bitmapIsNull = item.Thumbnail.Bitmap == null;
            }

            if (!bitmapIsNull && !CheckSceneChanged(scene, _projectCtx.DatabaseView, oldVersion, currentVersion))
            {
                return;
            }

            // The pass waits for the render and for the bitmap to be set on the UI thread, so
            // items are rendered one after another in priority order.
            var task = _sceneRenderer.Render(_channel, scene, _projectCtx);
            var taskSuccess = task.ContinueWith(t => SetBitmapInUiThread(item.Thumbnail, t.Result));
            taskSuccess.Wait();
        }

        private IEnumerable<CachedItem> CreatePriorityList()
        {
            List<CachedItem> prioritySortedItems;
            lock (Cache)
            {
                prioritySortedItems = Cache.Values.ToList();
                // Sort puts the most visible items first, then the most used, then the earliest
                // Order. Orders are then renumbered from 0 so the size limit applies to this
                // ranking.
                prioritySortedItems.Sort(new CachedItemComparer());

                for (int i = 0; i < prioritySortedItems.Count; i++)
                {
                    prioritySortedItems[i].Order = i;
                }
            }

            return prioritySortedItems;
        }

        /// <summary>
        /// A null old version means the item was never checked, so it counts as changed. Otherwise
        /// the ids changed on either branch since the common ancestor are collected, and the
        /// scene's object tree is walked for any of them.
        /// </summary>
        private bool CheckSceneChanged(IWidget scene, IUpdatingObjectDatabaseView databaseView, IVersion oldVersion,
            IVersion currentVersion)
        {
            if (oldVersion == null)
            {
                return true;
            }

            if (currentVersion == oldVersion)
            {
                return false;
            }

            var changeSet = CreateChangeSet(currentVersion, oldVersion);
            var changeDetector = new ObjectTreeChangeDetector(databaseView, changeSet);

            changeDetector.Walk(scene.Id);
            return changeDetector.ChangeDetected;
        }

        /// <summary>
        /// Both branches are walked back to their shared ancestor, so the set holds every object id
        /// changed on either side. For example, with v3a and v3b both children of v2, the set holds
        /// the changes of v3a and v3b.
        /// </summary>
        private ISet<ObjectId> CreateChangeSet(IVersion versionA, IVersion versionB)
        {
            var changeSet = new HashSet<ObjectId>();

            var ancestor = FindAncestor(versionA, versionB);
            AddChanges(changeSet, ancestor, versionB);
            AddChanges(changeSet, ancestor, versionA);

            return changeSet;
        }

        private void AddChanges(HashSet<ObjectId> changeSet, IVersion ancestor, IVersion current)
        {
            // If no ancestor was found, ancestor is null and the walk goes all the way to the root
            // version.
            for (; current != null && ancestor != current; current = current.Parent)
            {
                AddChanges(changeSet, current);
            }
        }

        /// <summary>
        /// Duplicate ids across versions collapse into one entry of the set.
        /// </summary>
        private void AddChanges(HashSet<ObjectId> changeSet, IVersion version)
        {
            foreach (IChange change in version.Changes)
            {
                if (!changeSet.Contains(change.ObjectId))
                {
                    changeSet.Add(change.ObjectId);
                }
            }
        }

        /// <summary>
        /// Both histories run root first, so the ancestor is the last element of their longest
        /// common prefix. It is null when even the roots differ.
        /// </summary>
        private IVersion FindAncestor(IVersion versionA, IVersion versionB)
        {
            IVersion ancestor = null;
            var historyA = CreateHistory(versionA);
            var historyB = CreateHistory(versionB);

            var minSize = Math.Min(historyA.Count, historyB.Count);
            for (int i = 0; i < minSize; i++)
            {
                if (historyA[i] != historyB[i])
                {
                    break;
                }

                ancestor = historyA[i];
            }

            return ancestor;
        }

        private IList<IVersion> CreateHistory(IVersion version)
        {
            var list = new List<IVersion>();
            for (; version != null; version = version.Parent)
            {
                list.Add(version);
            }

            // Reversed so the list starts at the root and ends at the given version.
            list.Reverse();
            return list;
        }

        public class CacheConfiguration
        {
            public double MaximumPixelWidth { get; set; }
            public double MaximumPixelHeight { get; set; }
            public int MaximumCacheSize { get; set; }
            public int MinimumUpdateDelay { get; set; }
            public int ContinuousUpdateDelay { get; set; }

            public static readonly CacheConfiguration Default = new CacheConfiguration
            {
                MaximumPixelWidth = 172, MaximumPixelHeight = 150, // the size of an item in a page grid
                MaximumCacheSize = 100,
                MinimumUpdateDelay = 200, // wait 0.2 seconds for more frequent updates
                ContinuousUpdateDelay = 5000 // update cache every 5 seconds
            };
        }

        /// <summary>
        /// Visible is outstanding requests minus releases, Used is the total number of requests,
        /// Order is the rank from the last pass, and Version is the version the item was last
        /// checked against.
        /// </summary>
        internal class CachedItem
        {
            public CachedItem(IWidget scene)
            {
                Thumbnail = new Thumbnail(scene.Id);
                Scene = scene;
            }

            public Thumbnail Thumbnail { get; }
            public IVersion Version { get; set; }
            public int Visible { get; set; }
            public int Used { get; set; }
            public int Order { get; set; }
            public IWidget Scene { get; set; }
        }

        private class CachedItemComparer : IComparer<CachedItem>
        {
            /// <summary>
            /// Negative means a ranks first: higher Visible first, then higher Used, then lower
            /// Order; 0 only when all three are equal.
            /// </summary>
            public int Compare(CachedItem a, CachedItem b)
            {
                if (a.Visible < b.Visible)
                {
                    return 1;
                }

                if (a.Visible > b.Visible)
                {
                    return -1;
                }

                if (a.Used < b.Used)
                {
                    return 1;
                }

                if (a.Used > b.Used)
                {
                    return -1;
                }

                if (a.Order > b.Order)
                {
                    return 1;
                }

                if (a.Order < b.Order)
                {
                    return -1;
                }

                return 0;
            }
        }
    }
}
