/*
 * Contracts for building a PsdDocument from a file and folder, passing messages to a supplied
 * logger.
 */
namespace Jaldanex.Guide.Studio.Photoshop.Model
{
    public interface IPsdImportLogger
    {
        void Log(string message);
    }

    public interface IPsdImporter
    {
        PsdDocument Import(string psdFile, string resourceFolder, IPsdImportLogger logger);
    }
}
