using System.Collections.Generic;

namespace Jaldanex.Guide.Monitor.Service
{
    public interface ISettingsService
    {
        void Initialize(string commandlineLanguage);

        /// <summary>
        /// return the Monitor ui language. Return the command line language if used, else the last selected language.
        /// </summary>
        string UiLanguage();

        bool IsUiLanguageSetByCommandLine();

        /// <summary>
        ///  set the last selected language.
        /// </summary>
        /// <param name="languageId">id of the selected language.</param>
        void SetSelectedLanguage(string languageId);

        /// <summary>
        /// set the last used tcp connection port.
        /// </summary>
        /// <param name="port">tcp connection port.</param>
        void SetConnectionPort(int port);

        int ConnectionPort();

        void SetConnectionHost(string host);

        string ConnectionHost();

        /// <summary>
        /// Add a new recently opened configuration file.
        /// </summary>
        /// <param name="configurationFilePath">full enw path to the configuration file.</param>
        void AddRecentlyOpenedConfiguration(string configurationFilePath);

        /// <summary>
        /// Get the list of recently opened configuration files.
        /// </summary>
        /// <returns>The recently opened configuration files.</returns>
        IEnumerable<string> RecentConfigurations();

        /// <summary>
        ///     Maximum number of messages before the message log gets resized.
        /// </summary>
        /// <returns>Maximum number of messages.</returns>
        uint LogLimit();

        /// <summary>
        ///     The chunk-size by how many items will be removed when resizing the logs.
        ///     This is used to have less items in the log.
        /// </summary>
        /// <returns>The chunk remove size.</returns>
        uint LogChunkRemoveSize();
    }
}
