// Stand-in for the Studio editor (host program, not in this repository): the title of a model element
// (values: the element and the project context), as the Studio's trees show it.
using System;
using System.Globalization;
using System.Windows.Data;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Converter
{
    public class ScriptToTitleConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values?.Length > 1 && values[0] is IModelElement element && values[1] is IProjectContext projectContext
                ? element.ToPartName(projectContext)
                : null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
