namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.LoggerCategories
{
    /// <summary>
    /// Service type that no sender has: the generic category matches no sender by type and is the
    /// fallback for every sender no other category claims.
    /// </summary>
    internal interface IUnknownServiceType
    {
    }
}
