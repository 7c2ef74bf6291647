/*
 * Creates a configuration controller bound to the given shell view model.
 */
namespace Jaldanex.Guide.Monitor.Ui.Shell.ViewModels
{
    internal interface IConfigurationControllerFactory
    {
        IConfigurationController CreateController(IShellViewModel shellViewModel);
    }
}
