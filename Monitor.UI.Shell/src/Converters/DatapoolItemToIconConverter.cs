/*
 * Maps a datapool list entry or tree item to the key string of a source-indicator icon, chosen by
 * item mode first and linked state second. Any other value, or an item with neither a special mode
 * nor a link, yields an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Jaldanex.Guide.Monitor.Ui.Components.Datapool.ViewModels;
using Jaldanex.Guide.Monitor.Model;

namespace Jaldanex.Guide.Monitor.Ui.Converters
{
    class DatapoolItemToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // List entries are checked first, and this block returns for every list entry.
            if(value is DisplayedDatapoolListViewModel)
            {
                var listItem = (DisplayedDatapoolListViewModel)value;
                if (listItem.ItemMode == DpItemMode.LanguageSupport) return "Icon.SourceIndicator.Language";
                if (listItem.ItemMode == DpItemMode.SkinImport) return "Icon.SourceIndicator.Skin";

                if (listItem.IsLinked) return "Icon.SourceIndicator.DatapoolLink";

                return string.Empty;
            }

            if (value is IDisplayedDatapoolItemViewModel)
            {
                var treeItem = (DisplayedDatapoolItemViewModel)value;

                // Example: a tree item with ItemMode SkinImport and IsLinked true gets
                // "Icon.SourceIndicator.Skin", because the mode checks return before IsLinked is
                // read.
                if (treeItem.ItemMode == DpItemMode.LanguageSupport) return "Icon.SourceIndicator.Language";
                if (treeItem.ItemMode == DpItemMode.SkinImport) return "Icon.SourceIndicator.Skin";

                if (treeItem.IsLinked) return "Icon.SourceIndicator.DatapoolLink";
            }

            return string.Empty;
        }

        /// <summary>
        /// There is no reverse mapping, so ConvertBack returns null for any key.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
