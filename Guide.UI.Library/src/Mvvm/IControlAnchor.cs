namespace Jaldanex.Guide.Ui.Mvvm
{
    /// <summary>
    /// A UI-neutral handle on the control a dialog or overlay is placed next to.
    /// </summary>
    public interface IControlAnchor
    {
    }
}
