// Stand-in for the Studio editor (host program, not in this repository): the value editor of a datapool
// item in the stand-in shows the value as text, with its entries (list items, variants, fonts) as details.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Editor.Property.Editor
{
    public class ValueEditorViewModel : ViewModel, IValueEditorViewModel
    {
        private bool _isExpanded;
        private string _selectedDetail;

        public ValueEditorViewModel(IDpItem item)
        {
            Item = item;
        }

        public IDpItem Item { get; }

        public string Text => Format(Item.Value);

        /// <summary>The entries of the value: list items, variants, fonts.</summary>
        public IEnumerable<string> Details
        {
            get
            {
                switch (Item.Value)
                {
                    case ListModelValue list:
                        return list.List.Select(Format).ToList();
                    case MultiFontModelValue multiFont:
                        return multiFont.Fonts.Select(Format).ToList();
                    case ElementModelValue element when element.Element is IVariantValues<LanguageTag> languages:
                        return languages.Values.Select(v => ((ILanguage)v.Variant).Name + ": " + Format(v.Value)).ToList();
                    case ElementModelValue element when element.Element is IVariantValues<SkinTag> skins:
                        return skins.Values.Select(v => "Default skin: " + Format(v.Value)).ToList();
                    default:
                        return Enumerable.Empty<string>();
                }
            }
        }

        /// <summary>Tells the view that the value changed.</summary>
        public void Refresh()
        {
            OnPropertyChanged(nameof(Text));
            OnPropertyChanged(nameof(Details));
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        public string SelectedDetail
        {
            get => _selectedDetail;
            set => SetProperty(ref _selectedDetail, value);
        }

        private static string Format(ModelValue value)
        {
            switch (value)
            {
                case null:
                    return string.Empty;
                case StringModelValue text:
                    return text.Value;
                case IntModelValue number:
                    return number.Value.ToString(CultureInfo.CurrentCulture);
                case FloatModelValue number:
                    return number.Value.ToString(CultureInfo.CurrentCulture);
                case BoolModelValue flag:
                    return flag.Value.ToString();
                case ScriptModelValue script:
                    return "= " + script.Script;
                case DatapoolLinkModelValue link:
                    return "\u2192 " + link.Item.Name;
                case ListModelValue list:
                    return "[" + list.List.Count + " items]";
                case MultiFontModelValue multiFont:
                    return "[" + multiFont.Fonts.Count + " fonts]";
                case ElementModelValue element when element.Element is IVariantValues<LanguageTag> languages:
                    return "[" + languages.Values.Count + " languages]";
                case ElementModelValue _:
                    return "[skins]";
                default:
                    return value.ToString();
            }
        }
    }

    public static class ValueEditorDetailsUtils
    {
        /// <summary>Clears the selection in the editor's details.</summary>
        public static void ResetDetailsSelection(object editor)
        {
            if (editor is ValueEditorViewModel valueEditor)
            {
                valueEditor.SelectedDetail = null;
            }
        }
    }
}
