/*
 * Loads the monitor's model from a configuration file through an importer and keeps it, together
 * with the file's directory, for the rest of the service layer. LoadModel reads the file and then
 * raises ModelUpdated. Model throws until a load has succeeded, and ModelIsLoaded lets callers
 * check first.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using Jaldanex.Guide.Monitor.Configuration;
using Jaldanex.Guide.Monitor.Service.Exceptions;
using Jaldanex.Guide.Monitor.Utilities;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor.Service
{
    [Export(typeof (IModelService))]
    internal class GtfModelService : IModelService
    {
        private readonly IFileService _fileService;
        private readonly IConfigurationImporterProvider _configurationImporterProvider;
        private Model.Model _model;

        [ImportingConstructor]
        public GtfModelService(IFileService fileService, IConfigurationImporterProvider configurationImporterProvider)
        {
            _fileService = fileService;
            _configurationImporterProvider = configurationImporterProvider;
        }

        public bool ModelIsLoaded => _model != null;
        public Model.Model Model
        {
            get
            {
                // Code that may run before a load should test ModelIsLoaded, since this getter
                // throws instead of returning null.
                if (_model == null)
                {
                    throw new ModelNotLoadedException("No model has been loaded!");
                }
                return _model;
            }
            private set { _model = value; }
        }

        public string ModelPath { get; private set; }

        public event EventHandler ModelUpdated;

        public void LoadModel(string fileName)
        {
            LoadConfiguration(fileName);
            NotifyModelUpdated();
        }

        private void LoadConfiguration(string fileName)
        {
            try
            {
                // The file is opened for reading with no sharing, so other opens of it fail until
                // the import finishes.
                using (var stream = _fileService.OpenExistingFileStream(fileName, FileAccess.Read, FileShare.None))
                {
                    IConfigurationImporter configurationImporter = _configurationImporterProvider.CreateImporter();
                    configurationImporter.ReadConfiguration(stream);
                    Model = configurationImporter.Model;
                    // ModelPath keeps only the directory part of fileName, not the file name
                    // itself.
                    ModelPath = Path.GetDirectoryName(fileName);
                }
            }
            catch (ConfigurationException exception)
            {
                throw new ModelNotLoadedException("Configuration import failed!", exception);
            }
        }

        private void NotifyModelUpdated()
        {
            var handler = ModelUpdated;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
