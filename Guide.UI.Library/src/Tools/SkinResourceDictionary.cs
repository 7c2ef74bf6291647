/*
 * SkinResourceExtension finds the application's skin override by looking for this type among
 * merged dictionaries.
 */
using System.Windows;

namespace Jaldanex.Guide.Ui.Tools
{
    public class SkinResourceDictionary : ResourceDictionary
    {
    }
}
