/*
 * Turns a datapool list entry or tree item into tooltip text that says where the item comes from.
 * It checks the same cases in the same order as DatapoolItemToIconConverter, so a tooltip matches
 * its icon.
 */
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Ui.Components.Datapool.ViewModels;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Jaldanex.Guide.Monitor.Ui.Converters
{
    class DatapoolItemIconToTooltipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {   
            if(value is DisplayedDatapoolListViewModel)
            {
                var listItem = (DisplayedDatapoolListViewModel)value;
                // Item mode is tested before IsLinked, so a linked item in language-support or
                // skin-import mode shows the mode text, not "Linked".
                if (listItem.ItemMode == DpItemMode.LanguageSupport) return "Language support added";
                if (listItem.ItemMode == DpItemMode.SkinImport) return "Skin support added";

                if (listItem.IsLinked) return "Linked";

                // A list entry that matches none of the cases returns here with an empty string
                // and never reaches the tree-item check.
                return string.Empty;
            }

            if (value is IDisplayedDatapoolItemViewModel)
            {
                var tree = (DisplayedDatapoolItemViewModel)value;
                if (tree.ItemMode == DpItemMode.LanguageSupport) return "Language support added";
                if (tree.ItemMode == DpItemMode.SkinImport) return "Skin support added";

                if (tree.IsLinked) return "Linked";
            }

            return string.Empty;
        }

        /// <summary>
        /// The conversion is one-way, and converting back yields null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
