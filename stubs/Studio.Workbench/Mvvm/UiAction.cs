// Stand-in for the Studio editor (host program, not in this repository): an action the Studio shows in its
// menus and toolbars.
namespace Jaldanex.Guide.Studio.Mvvm
{
    public interface IUiActionViewModel
    {
    }
}
