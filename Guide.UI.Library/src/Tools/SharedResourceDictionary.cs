/*
 * A resource dictionary that loads each source only once per process. The first instance given a
 * Uri loads it and registers itself in a static cache. Later instances given an equal Uri merge
 * that cached dictionary instead of loading it again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace Jaldanex.Guide.Ui.Tools
{
    public class SharedResourceDictionary : ResourceDictionary
    {
        private static readonly IDictionary<Uri, ResourceDictionary> SharedDictionaries = new Dictionary<Uri, ResourceDictionary>();

        private Uri _sourceUri;

        public new Uri Source
        {
            get => _sourceUri;
            set
            {
                // The key is rebuilt from OriginalString so that equal source strings give equal
                // keys. If parsing fails, the given Uri is kept as the key.
                if (!Uri.TryCreate(value.OriginalString, UriKind.RelativeOrAbsolute, out _sourceUri))
                {
                    _sourceUri = value;
                }

                if (SharedDictionaries.TryGetValue(_sourceUri, out var dictionary))
                {
                    MergedDictionaries.Add(dictionary);
                }
                else
                {
                    AddToCache();
                }
            }
        }

        private void AddToCache()
        {
            try
            {
                base.Source = _sourceUri;
            }
            catch
            {
                // In the designer, a load failure is swallowed and this dictionary is still
                // cached, even though it may hold no resources. Outside the designer, the
                // exception is rethrown and nothing is cached.
                if (!IsInDesignMode)
                {
                    throw;
                }
            }

            // This is only reached after the cache lookup missed, so the Add does not meet a
            // duplicate key.
            SharedDictionaries.Add(_sourceUri, this);
        }

        private static bool IsInDesignMode => (bool)DependencyPropertyDescriptor.FromProperty(DesignerProperties.IsInDesignModeProperty, typeof(DependencyObject)).Metadata.DefaultValue;

        /// <summary>
        /// After a reset, the next Source set for each Uri loads it again.
        /// </summary>
        internal static void ResetSharedDictionaries()
        {
            SharedDictionaries.Clear();
        }
    }
}
