/*
 * Contract for reading a psd file into a PsdDocument, reporting through a logger.
 */
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop
{
    public interface IPsdImporter
    {
        PsdDocument Import(string psdFile, string resourceFolder, IPsdImportLogger logger);
    }
}
