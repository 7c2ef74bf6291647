/*
 * Holds the settings of one interpolation as plain settable properties on top of
 * SceneElementDescriptor; nothing here reads them or checks their values.
 */
using System;
using System.Collections.Generic;

namespace Jaldanex.Guide.Studio.SceneGraph
{
    public class InterpolationDescriptor : SceneElementDescriptor
    {
        public bool IsEnabled { get; set; }
        public int Delay { get; set; }
        public int Duration { get; set; }
        public int Repeat { get; set; }
        public bool IsAlternating { get; set; }
        public bool IsRelative { get; set; }
        public float Start { get; set; }
        public float End { get; set; }
        public IList<int> Times { get; set; }
        public IList<float> Values { get; set; }
        public Guid Target { get; set; }
        public string TargetProperty { get; set; }

        /// <summary>
        /// Times and Values start as empty lists so callers can add to them right away, but the
        /// public setters can still replace either with null.
        /// </summary>
        public InterpolationDescriptor()
        {
            Times = new List<int>();
            Values = new List<float>();
        }
    }
}
