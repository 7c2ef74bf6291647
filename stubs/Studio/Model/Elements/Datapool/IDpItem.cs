// Stand-in for the Studio editor (host program, not in this repository): datapool items, languages
// and the per-language (variant) values of a language-dependent datapool item.
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements.Datapool
{
    public interface IDpItem : INamedElement
    {
        ModelValue Value { get; }

        IType ItemType { get; }

        /// <summary>Whether the item's value is a link to another datapool item.</summary>
        bool IsLinked { get; }
    }

    public interface ILanguage : INamedModelElement
    {
        /// <summary>The locale as RFC 3066 code, e.g. de-DE.</summary>
        string FormatLocaleString();
    }

    /// <summary>Marks the variants that are languages.</summary>
    public sealed class LanguageTag
    {
    }

    /// <summary>Marks the variants that are skins.</summary>
    public sealed class SkinTag
    {
    }

    public interface IVariantValues<T> : IModelElement
    {
        IList<IVariantValueItem<T>> Values { get; }
    }

    public interface IVariantValueItem<T> : IModelElement
    {
        IModelElement Variant { get; }

        ModelValue Value { get; set; }
    }

    public static class DpItemExtensions
    {
        /// <summary>The variant values that an item holds as its value, or null.</summary>
        public static IVariantValues<T> GetVariantValues<T>(this IDpItem item)
        {
            return (item.Value as ElementModelValue)?.Element as IVariantValues<T>;
        }

        public static bool IsLanguageDpItem(this IDpItem item)
        {
            return item.GetVariantValues<LanguageTag>() != null;
        }

        public static bool IsSkinDpItem(this IDpItem item)
        {
            return item.GetVariantValues<SkinTag>() != null;
        }

        public static bool IsMultiFontDpItem(this IDpItem item)
        {
            return item.Value is MultiFontModelValue;
        }

        public static bool IsScriptedValue(this IDpItem item)
        {
            return item.Value is ScriptModelValue;
        }

        /// <summary>Whether the item may get (or lose) variants of that kind: not while it is linked or scripted.</summary>
        public static bool IsVariantSupportAllowed<T>(this IDpItem item)
        {
            return !item.IsLinked && !item.IsScriptedValue();
        }
    }

    public class Language : ModelElement, ILanguage
    {
        private readonly string _locale;

        public Language(ObjectId id, string name, string locale) : base(id, name, "language")
        {
            _locale = locale;
        }

        public string FormatLocaleString()
        {
            return _locale;
        }
    }

    public class DpItem : ModelElement, IDpItem
    {
        private ModelValue _value;
        private IType _itemType;

        public DpItem(ObjectId id, string name, string typeName) : base(id, name, typeName)
        {
        }

        public ModelValue Value
        {
            get => _value;
            set
            {
                _value = value;
                OnPropertyChanged(nameof(Value));
                OnPropertyChanged(nameof(IsLinked));
            }
        }

        public IType ItemType
        {
            get => _itemType ?? new ModelType(TypeName);
            set => _itemType = value;
        }

        public bool IsLinked => Value is DatapoolLinkModelValue;
    }

    /// <summary>A child of its datapool item, with one child per variant.</summary>
    public class VariantValues<T> : ModelElement, IVariantValues<T>
    {
        public VariantValues(string typeName) : base(null, null, typeName)
        {
        }

        public IList<IVariantValueItem<T>> Values => Children.OfType<IVariantValueItem<T>>().ToList();
    }

    public class VariantValueItem<T> : ModelElement, IVariantValueItem<T>
    {
        public VariantValueItem(IModelElement variant, ModelValue value) : base(null, null, null)
        {
            Variant = variant;
            Value = value;
        }

        public IModelElement Variant { get; }

        public ModelValue Value { get; set; }
    }
}
