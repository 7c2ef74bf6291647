/*
 * A markup extension that resolves a key from skin dictionaries held in static fields shared by
 * every use. The first ProvideValue loads the default skin from the library. Outside the designer,
 * it also picks the application's single SkinResourceDictionary as the override. A key found in
 * the override wins, then the default is tried, and a key in neither throws XamlParseException.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Markup;

namespace Jaldanex.Guide.Ui.Tools
{
    [MarkupExtensionReturnType(typeof(object))]
    public class SkinResourceExtension : MarkupExtension
    {
        private static readonly Uri DefaultSkin = new Uri("Guide.UI.Library;Component/Ui/Resources/SkinResources.xaml", UriKind.Relative);

        private static ResourceDictionary _defaultDictionary;
        private static ResourceDictionary _overrideDictionary;

        private static bool _isInDesignMode;
        private readonly object _key;

        public SkinResourceExtension(object key)
        {
            // A null key is rejected at construction, so later lookups never test a null key.
            _key = key ?? throw new ArgumentNullException(nameof(key));
        }

        /// <summary>
        /// A non-null _defaultDictionary marks initialization as done. The override is searched for
        /// only once, so a skin dictionary added to the application later is not seen.
        /// </summary>
        private static void InitDictionaries()
        {
            if (_defaultDictionary != null)
            {
                return;
            }

            _isInDesignMode = DesignerProperties.GetIsInDesignMode(new DependencyObject());
            _defaultDictionary = GetDefaultSkinDictionary();

            if (!_isInDesignMode)
            {
                _overrideDictionary = GetApplicationSkinDictionary();
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            InitDictionaries();

            var dict = FindResourceDictionary();

            if (dict == null)
            {
                throw new System.Xaml.XamlParseException($"Invalid skin resource key {_key}");
            }

            // The value is looked up once, when the XAML is parsed, and returned directly rather
            // than as a resource reference.
            return dict[_key];
        }

        private ResourceDictionary FindResourceDictionary()
        {
            if (HasResourceKey(_overrideDictionary, _key))
            {
                return _overrideDictionary;
            }

            if (HasResourceKey(_defaultDictionary, _key))
            {
                return _defaultDictionary;
            }

            return null;
        }

        private static bool HasResourceKey(ResourceDictionary dictionary, object key)
        {
            return dictionary != null && dictionary.Contains(key);
        }

        private static SkinResourceDictionary GetDefaultSkinDictionary()
        {
            return new SkinResourceDictionary
            {
                Source = DefaultSkin,
            };
        }

        private static SkinResourceDictionary GetApplicationSkinDictionary()
        {
            if (Application.Current == null)
            {
                return null;
            }

            // Only dictionaries merged into those merged directly into Application.Resources are
            // searched, for example Application.Resources, then a theme dictionary, then a
            // SkinResourceDictionary. SingleOrDefault throws if more than one
            // SkinResourceDictionary is found there.
            var seed = Application
                .Current
                .Resources
                .MergedDictionaries
                .SelectMany(d => d.MergedDictionaries);

            return seed
                .OfType<SkinResourceDictionary>()
                .SingleOrDefault();
        }
    }
}
