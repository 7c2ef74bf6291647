/*
 * Contract for resetting the docking layout to its default and for saving or loading it in a
 * directory through a file service.
 */
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor.Ui.Docking
{
    public interface IDockingLayoutPersistency
    {
        void LoadDefaultLayout();
        void SaveLayout(IFileService fileService, string layoutDirectory);
        void LoadLayout(IFileService fileService, string layoutDirectory);
    }
}
