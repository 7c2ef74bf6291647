/*
 * Runs a Photoshop import as a chain of steps that share one ImportProgressStatus. PerformImport
 * creates a log file, a temporary extraction folder and a logger, fills the status with the paths,
 * then runs the steps in order and stops after the first one that leaves the status failed. Import
 * parses the file, moves the extracted images and builds a positioned widget tree, while
 * GenerateImages stops after moving the images. After each run a dialog chosen by the status is
 * shown, and only its retry command makes the whole chain run again from the start.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Photoshop.Utils;
using Jaldanex.Guide.Studio.UI.Assets;
using Jaldanex.Guide.Utilities;
using Prism.Commands;
using IFileService = Jaldanex.Guide.Utilities.IFileService;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    [Export(typeof(IPsdImportController))]
    internal class PsdImportController : IPsdImportController
    {
        /// <summary>
        /// Texts written to the import log; those with {0} or {1} are filled with folder paths
        /// through string.Format.
        /// </summary>
        private const string IMPORT_FAILED_LOG_MESSAGE = "Import failed.";
        private const string IMPORT_SUCCESSFULLY_LOG_MESSAGE = "Import completed successfully.";
        private const string IMPORT_MOVED_RESOURCES_LOG_MESSAGE = "Extracted resources moved from '{0}' to '{1}'.";
        private const string IMPORT_MOVED_RESOURCE_ERROR_LOG_MESSAGE = "Failed to move extracted resources to '{0}'.";
        private const string IMPORT_MULTIPLE_FOLDERS_ERROR_LOG_MESSAGE = "Multiple subfolders in temporary resource folder '{0}' found.";
        private const string UNABLE_TO_CREATE_WIDGET_TREE_LOG_MESSAGE = "Unable to create widget tree";

        private readonly IPsdImporter _importer;
        private readonly IFileService _fileService;
        private readonly IWidgetTreeBuilder _widgetTreeBuilder;
        private readonly IDialogDisplayer _dialogDisplayer;

        /// <summary>
        /// MEF calls this constructor and supplies all four services from its exports; the fields
        /// are never reassigned afterwards.
        /// </summary>
        [ImportingConstructor]
        public PsdImportController(IPsdImporter importer, IFileService fileService, IWidgetTreeBuilder widgetTreeBuilder,
            IDialogDisplayer dialogDisplayer)
        {
            _importer = importer;
            _fileService = fileService;
            _widgetTreeBuilder = widgetTreeBuilder;
            _dialogDisplayer = dialogDisplayer;
        }

        /// <summary>
        /// Every step receives the same status object and reads what earlier steps wrote, so order
        /// matters: the widget step uses Document from the parse step. The returned status also
        /// carries the log file path and the outcome for the dialog.
        /// </summary>
        private ImportProgressStatus PerformImport(IProjectContext projectContext,
            IAsset asset,
            params Action<ImportProgressStatus>[] steps)
        {
            var importProgressStatus = new ImportProgressStatus();
            var projectDir = projectContext.Location;
            var logFolder = projectContext.GetLogsDirectory();
            // The log folder must exist before the log file stream is opened inside it.
            _fileService.CreateDirectory(logFolder);

            // asset.Path is relative to the project location, e.g. project "P" and asset
            // "Res\a.psd" give "P\Res\a.psd".
            var assetFile = Path.Combine(projectDir, asset.Path);
            var logFile = CreateLogFileName(logFolder);

            // These three objects are disposed in reverse order (logger, stream, temporary
            // directory object) when the block ends, including on the early return from the loop.
            using (var temporaryResourceFolder = _fileService.CreateTemporaryDirectory(projectDir))
            using (var stream = _fileService.CreateNewFileStream(logFile))
            using (var logger = new StreamLogger(stream))
            {
                importProgressStatus.ProjectContext = projectContext;
                importProgressStatus.AssetFile = assetFile;
                // Extracted images go next to the asset: "Res\a.psd" gives "P\Res".
                // GetDirectoryName returns null for a root path, which falls back to the project
                // folder itself.
                importProgressStatus.ResourceFolderBasePath = Path.Combine(projectDir,
                    Path.GetDirectoryName(asset.Path) ?? string.Empty);
                importProgressStatus.TemporaryResourceFolder = temporaryResourceFolder.Path;
                importProgressStatus.LogFile = logFile;
                importProgressStatus.Logger = logger;

                // Failure is checked after every step, so later steps are skipped and "Import
                // failed." is logged instead of the success line.
                foreach (var step in steps)
                {
                    step.Invoke(importProgressStatus);
                    if (importProgressStatus.HasFailed)
                    {
                        logger.Log(IMPORT_FAILED_LOG_MESSAGE);
                        return importProgressStatus;
                    }
                }
                logger.Log(IMPORT_SUCCESSFULLY_LOG_MESSAGE);
            }
            return importProgressStatus;
        }

        public IWidget Import(IProjectContext projectContext, IAsset asset, int x, int y)
        {
            // The loop body always runs at least once because retry starts true, so the status is
            // not null when it is read below.
            ImportProgressStatus importProgressStatus = null;
            var retry = true;
            while (retry)
            {
                // Each attempt is a fresh PerformImport with a new status, temporary folder and
                // time-stamped log file; nothing carries over from a failed attempt.
                importProgressStatus = PerformImport(projectContext, asset,
                    ImportFileStep,
                    MoveResourcesStep,
                    CreateWidgetTreeStep(x, y));

                retry = ShowImportDialog(importProgressStatus, projectContext, asset, x, y);
            }

            // A failed run yields null even if a widget object was set on the status.
            return importProgressStatus.HasFailed ? null : importProgressStatus.Widget;
        }

        public bool GenerateImages(IProjectContext projectContext, IAsset asset)
        {
            ImportProgressStatus importProgressStatus = null;
            var retry = true;
            while (retry)
            {
                importProgressStatus = PerformImport(projectContext, asset,
                    ImportFileStep,
                    MoveResourcesStep);

                retry = ShowGenerateImagesDialog(importProgressStatus, projectContext, asset);
            }

            return !importProgressStatus.HasFailed;
        }

        private bool ShowGenerateImagesDialog(ImportProgressStatus status, IProjectContext projectContext, IAsset asset)
        {
            // retry is captured by both command lambdas and read right after the dialog call
            // returns, so only a retry command executed by then repeats the import. The success,
            // failure and warning dialogs get no commands, so they always end the loop.
            var retry = false;
            // Computed for every outcome, but only the success dialog shows it.
            var successMessage = GetGenerateSuccessMessage(status);

            var defaultCommand = new DelegateCommand(() => { retry = false; });
            var retryCommand = new DelegateCommand(() => { retry = true; });
            ShowStatusDialog(
                status,
                Resources.Dialog_Generate_Success_Title,
                Resources.Dialog_Generate_Failure_Title,
                Resources.Dialog_Generate_Warning_Title,
                successMessage,
                Resources.Dialog_Generate_Fail_Content,
                Resources.Dialog_Generate_Retry_Content,
                defaultCommand,
                retryCommand);
            return retry;
        }

        private bool ShowImportDialog(ImportProgressStatus status, IProjectContext projectContext, IAsset asset, int x = 0, int y = 0)
        {
            var retry = false;
            var successMessage = GetImportSuccessMessage(status);

            var defaultCommand = new DelegateCommand(() => { retry = false; });
            var retryCommand = new DelegateCommand(() => { retry = true; });
            ShowStatusDialog(
                status,
                Resources.Dialog_Import_Success_Title,
                Resources.Dialog_Import_Failure_Title,
                Resources.Dialog_Import_Warning_Title,
                successMessage,
                Resources.Dialog_Import_Fail_Content,
                Resources.Dialog_Import_Retry_Content,
                defaultCommand,
                retryCommand);
            return retry;
        }

        /// <summary>
        /// Maps the status to one dialog. The retry dialog reuses the failure title, and the
        /// warning dialog gets only a title. An unknown status value throws
        /// ArgumentOutOfRangeException, which leaves Import or GenerateImages without a result.
        /// </summary>
        private void ShowStatusDialog(ImportProgressStatus status, string dialogSuccessTitle, string dialogFailTitle,
            string dialogWarningTitle, string successMessage,
            string failMessage, string retryMessage, System.Windows.Input.ICommand defaultCommand, System.Windows.Input.ICommand retryCommand)
        {
            switch (status.ImportStatus)
            {
                case PsdImportStatus.Successful:
                    _dialogDisplayer.ShowSuccessDialog(dialogSuccessTitle, successMessage, status);
                    break;
                case PsdImportStatus.Failed:
                    _dialogDisplayer.ShowFailureDialog(dialogFailTitle, failMessage, status);
                    break;
                case PsdImportStatus.Warning:
                    _dialogDisplayer.ShowWarningDialog(dialogWarningTitle, status);
                    break;
                case PsdImportStatus.Retry:
                    _dialogDisplayer.ShowRetryDialog(dialogFailTitle, retryMessage, status, defaultCommand, retryCommand);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private string GetGenerateSuccessMessage(ImportProgressStatus importProgressStatus)
        {
            // Failure is tested first because FinalResourceFolder may be null then, either never
            // set or returned as null by MoveResources.
            if (importProgressStatus.HasFailed)
            {
                return string.Empty;
            }
            else if (importProgressStatus.FinalResourceFolder.IsEmpty())
            {
                return Resources.Dialog_Generate_Success_Content_No_Images;
            }
            return Resources.Dialog_Generate_Success_Content;
        }

        private string GetImportSuccessMessage(ImportProgressStatus importProgressStatus)
        {
            // Same three outcomes as the generate message, using the import texts.
            if (importProgressStatus.HasFailed)
            {
                return string.Empty;
            }
            else if (importProgressStatus.FinalResourceFolder.IsEmpty())
            {
                return Resources.Dialog_Import_Success_Content_No_Images;
            }
            return Resources.Dialog_Import_Success_Content;
        }

        private void ImportFileStep(ImportProgressStatus status)
        {
            // Document is null when parsing threw, because ImportFile logs the error and returns
            // null.
            status.Document = ImportFile(status.AssetFile, status.TemporaryResourceFolder, status.Logger);
        }

        private void MoveResourcesStep(ImportProgressStatus status)
        {
            // The result is null on an error, string.Empty when nothing was extracted, or the
            // folder the images were moved to.
            status.FinalResourceFolder = MoveResources(
                status.TemporaryResourceFolder,
                status.ResourceFolderBasePath,
                status.Logger);
        }

        private Action<ImportProgressStatus> CreateWidgetTreeStep(int x, int y)
        {
            return status =>
            {
                var assetSubfolder = GetRelativeAssetDirectory(status.ProjectContext, status.AssetFile);
                status.Widget = CreateWidgetTree(
                    status.ProjectContext,
                    status.Document,
                    x,
                    y,
                    assetSubfolder);

                // A null widget only writes an error to the log; this step sets nothing on the
                // status directly.
                if (status.Widget == null)
                {
                    status.Logger.LogError(UNABLE_TO_CREATE_WIDGET_TREE_LOG_MESSAGE);
                }
            };
        }

        /// <summary>
        /// Cuts the resource directory and one separator off the front of the asset folder,
        /// choosing the case by length alone. Example: resources "P\Resources" (11 chars) and asset
        /// folder "P\Resources\Icons" (17 chars) give Substring(12) = "Icons". Equal lengths give
        /// "", and a shorter asset folder is returned whole.
        /// </summary>
        private string GetRelativeAssetDirectory(IProjectContext projectContext, string assetFile)
        {
            var assetDirectory = Path.GetDirectoryName(assetFile) ?? string.Empty;
            var resourcesDir = projectContext.GetResourceDirectory();
            var assetDirectoryLength = assetDirectory.Length;
            var resourcesDirLength = resourcesDir.Length;

            if (assetDirectoryLength == resourcesDirLength)
            {
                assetDirectory = string.Empty;
            }
            else if (assetDirectoryLength > resourcesDirLength)
            {
                assetDirectory = assetDirectory.Substring(resourcesDirLength + 1);
            }

            return assetDirectory;
        }

        private string CreateLogFileName(string folder)
        {
            // DateTime.Now is formatted with the current culture, so the name is passed through
            // RemoveInvalidCharactersFromPath before it is joined to the folder.
            var fileName = string.Format("PsdImportLog_{0}.txt", DateTime.Now);
            fileName = _fileService.RemoveInvalidCharactersFromPath(fileName);
            return Path.Combine(folder, fileName);
        }

        private PsdDocument ImportFile(string assetFile, string resourceFolder, IPsdImportLogger logger)
        {
            // Every exception is caught and logged, and null is returned so the caller sees no
            // document. For an AggregateException, each inner message follows on its own line
            // indented by two spaces.
            try
            {
                return _importer.Import(assetFile, resourceFolder, logger);
            }
            catch (AggregateException aggregateException)
            {
                logger.LogError(aggregateException.Message);
                foreach (var exception in aggregateException.InnerExceptions)
                {
                    logger.Log("  " + exception.Message);
                }
            }
            catch (Exception exception)
            {
                logger.LogError(exception.Message);
            }

            return null;
        }

        private string MoveResources(string tempResourceFolder, string resourceFolder, IPsdImportLogger logger)
        {
            // The importer is expected to extract into at most one subfolder of the temporary
            // folder; more than one is logged as an error and returns null.
            var subfolders = _fileService.GetSubdirectories(tempResourceFolder).ToList();
            if (subfolders.Count > 1)
            {
                logger.LogError(string.Format(IMPORT_MULTIPLE_FOLDERS_ERROR_LOG_MESSAGE, tempResourceFolder));
                return null;
            }

            // subfolders has at most one entry here, so this yields that folder, or null when none
            // was created.
            var directory = SingleOrDefault(subfolders);
            if (directory == null)
            {
                // No subfolder means no images were extracted; string.Empty marks that case as
                // distinct from the null used for errors.
                return string.Empty;
            }

            // The folder keeps its name: "T\X" moves to "P\Res\X".
            var moveDestination = Path.Combine(resourceFolder, Path.GetFileName(directory));
            try
            {
                // Any earlier copy at the destination is deleted recursively first, so a repeated
                // import replaces it.
                _fileService.DeleteDirectory(moveDestination, true);
                _fileService.MoveDirectory(directory, moveDestination);

                logger.Log(string.Format(IMPORT_MOVED_RESOURCES_LOG_MESSAGE, directory, moveDestination));

                return moveDestination;
            }
            catch (Exception exception)
            {
                // A failed move is logged with LogRetryError, unlike the other errors in this
                // method, followed by the exception text.
                logger.LogRetryError(string.Format(IMPORT_MOVED_RESOURCE_ERROR_LOG_MESSAGE, moveDestination));
                logger.Log(exception.Message);
                return null;
            }
        }

        /// <summary>
        /// Any exception from Enumerable.SingleOrDefault, such as one raised for more than one
        /// element, is turned into null.
        /// </summary>
        private string SingleOrDefault(IEnumerable<string> e)
        {
            try
            {
                return e.SingleOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        private IWidget CreateWidgetTree(IProjectContext projectContext, PsdDocument document,
            int x, int y, string assetSubfolder)
        {
            // Position is applied only when the builder returned a widget; a null result passes
            // straight back to the widget step.
            var element = _widgetTreeBuilder.CreateWidgets(projectContext, document, assetSubfolder);
            if (element != null)
            {
                new WidgetHelper().SetPosition(element, x, y);
            }
            return element;
        }
    }
}
