/*
 * Holds the identifier string for the animation editor's curve context menu.
 */
namespace Jaldanex.Guide.Studio.Animation.ViewModel {

    public static class AnimationEditorMenus {
        public const string CURVE_CONTEXT_MENU = "animationeditor-curve-contextmenu";
    }
}
