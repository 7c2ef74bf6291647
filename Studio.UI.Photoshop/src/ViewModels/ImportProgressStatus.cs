/*
 * Carries the state of one document import between steps: the parsed document, the source and
 * output paths, the widget, the log location, the logger and the project context. The outcome is
 * read from the logger.
 */
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Photoshop.ViewModels;
using Jaldanex.Guide.Studio.Photoshop.Utils;
using System.Diagnostics.CodeAnalysis;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    internal class ImportProgressStatus
    {
        public PsdDocument Document
        {
            get;
            set;
        }

        public string AssetFile
        {
            get;
            set;
        }

        public string ResourceFolderBasePath
        {
            get;
            set;
        }


        public string TemporaryResourceFolder
        {
            get;
            set;
        }

        public string FinalResourceFolder
        {
            get;
            set;
        }

        public IWidget Widget
        {
            get;
            set;
        }

        public string LogFile
        {
            get;
            set;
        }

        public StreamLogger Logger
        {
            get;
            set;
        }


        public IProjectContext ProjectContext
        {
            get;
            set;
        }


        /// <summary>
        /// Without a logger the status reads as Failed, so HasFailed is true until a Logger is
        /// assigned.
        /// </summary>
        public PsdImportStatus ImportStatus => Logger?.Status ?? PsdImportStatus.Failed;

        /// <summary>
        /// Warnings do not count as failure; only Failed and Retry do.
        /// </summary>
        public bool HasFailed => ImportStatus == PsdImportStatus.Failed ||
                                 ImportStatus == PsdImportStatus.Retry;
    }
}
