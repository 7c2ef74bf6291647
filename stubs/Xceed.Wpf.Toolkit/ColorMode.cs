// Stand-in for the Xceed WPF toolkit: the display modes of its colour picker.
namespace Xceed.Wpf.Toolkit
{
    public enum ColorMode
    {
        ColorPalette,
        ColorCanvas
    }
}
