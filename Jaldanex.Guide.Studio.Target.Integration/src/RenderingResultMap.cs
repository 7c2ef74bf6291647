/*
 * Keeps, per channel id, the most recent rendering result behind a weak reference, so holding a
 * result here does not by itself keep it in memory. Lookups succeed only while the result is still
 * alive. Entries whose result has been collected stay in the map, and are counted by Count, until
 * RemoveDeadEntries prunes them.
 */
using System;
using System.Collections.Generic;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Target.Integration.Rendering
{
    public class RenderingResultMap
    {
        public int Count => _data.Count;

        public RenderingResultMap()
        {
            _data = new Dictionary<ObjectId, WeakReference<RenderingResult>>();
        }

        /// <summary>
        /// Replaces any earlier result stored for the same channel rather than adding a second
        /// entry.
        /// </summary>
        public void Add(ObjectId channel, RenderingResult result)
        {
            Precondition.IsNotNull(result, nameof(result));
            _data[channel] = new WeakReference<RenderingResult>(result);
        }

        /// <summary>
        /// Returns false both when the channel was never added and when its result has already been
        /// collected; in both cases result is null.
        /// </summary>
        public bool TryGetValue(ObjectId channel, out RenderingResult result)
        {
            if (!_data.TryGetValue(channel, out var weakResultRef))
            {
                result = null;
                return false;
            }

            return weakResultRef.TryGetTarget(out result);
        }

        public void RemoveDeadEntries()
        {
            // Dead keys are gathered first and removed in a second pass because removing from the
            // dictionary while enumerating it would throw.
            var deadChannels = new LinkedList<ObjectId>();

            foreach (var channelResult in _data)
            {
                if (!channelResult.Value.TryGetTarget(out _))
                {
                    deadChannels.AddLast(channelResult.Key);
                }
            }

            foreach (var deadChannel in deadChannels)
            {
                _data.Remove(deadChannel);
            }
        }

        private readonly IDictionary<ObjectId, WeakReference<RenderingResult>> _data;
    }
}
