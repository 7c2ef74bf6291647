/*
 * Keeps track of the target's current skin and language and exposes the skins and languages listed
 * in the loaded model's datapool. The constructor subscribes to incoming messages, to connection
 * establishment and to model updates. Each connect clears the last known values and then queries
 * language and skin. A received CurrentLanguageResponse or CurrentSkinResponse is resolved against
 * the model by id and raises LanguageResponse or SkinResponse only when the result differs from
 * the last one. The set methods only send a message and change no local state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Connection;
using Jaldanex.Guide.Monitor.Messages.Aspect;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Monitor.Service.Datapool;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor.Service.AspectService
{
    /// <summary>
    /// Registered for composition under IAspectService, so consumers import the interface and not
    /// this class.
    /// </summary>
    [Export(typeof(IAspectService))]
    internal class AspectService : IAspectService
    {
        #region Fields

        private readonly IConnectionService _connectionService;
        private readonly IModelService _modelService;
        private readonly ILoggerService _loggerService;
        /// <summary>
        /// Last skin announced through SkinResponse; null before the first valid response and after
        /// every Connected, which lets the first response after a reconnect raise the event again.
        /// </summary>
        private Model.Skin _lastSkin;
        /// <summary>
        /// Same role as _lastSkin for languages and LanguageResponse.
        /// </summary>
        private Model.Language _lastLanguage;

        #endregion

        #region Properties

        /// <summary>
        /// Raised only from HandleSkinResponseMessage, never from RequestCurrentSkinAsync or
        /// SetSkinAsync.
        /// </summary>
        public event EventHandler<CurrentSkinEventArgs> SkinResponse;
        public event EventHandler<CurrentLanguageEventArgs> LanguageResponse;
        public event EventHandler<AvailableLanguagesEventArgs> AvailableLanguagesChanged;
        public event EventHandler<AvailableSkinsEventArgs> AvailableSkinsChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// The three event subscriptions made here are the only way this service learns about
        /// messages, connects and model changes.
        /// </summary>
        [ImportingConstructor]
        public AspectService(IConnectionService connectionService, IModelService modelService,
            ILoggerService loggerService)
        {
            _connectionService = connectionService;
            _connectionService.MessageReceived += MessageReceived;
            _connectionService.Connected += ConnectionServiceOnConnected;
            _modelService = modelService;
            _modelService.ModelUpdated += ModelServiceOnModelUpdated;
            _loggerService = loggerService;
        }

        #endregion

        #region EventHandler

        /// <summary>
        /// Hands the datapool collections to subscribers as they are, the same sequences
        /// GetAvailableLanguages and GetAvailableSkins return once a model is loaded.
        /// </summary>
        private void ModelServiceOnModelUpdated(object sender, EventArgs eventArgs)
        {
            AvailableLanguagesChanged.Raise(this, new AvailableLanguagesEventArgs(_modelService.Model.Datapool.Languages));
            AvailableSkinsChanged.Raise(this, new AvailableSkinsEventArgs(_modelService.Model.Datapool.Skins));
        }

        /// <summary>
        /// An event handler must be async void, and an exception escaping async void goes to the
        /// synchronization context rather than a caller, so every failure of the two requests is
        /// caught and only logged.
        /// </summary>
        private async void ConnectionServiceOnConnected(object sender, EventArgs eventArgs)
        {
            // Clearing these ensures a response after reconnecting is reported even if skin and
            // language equal those from the previous connection.
            _lastLanguage = null;
            _lastSkin = null;
            try
            {
                // Language is queried first; if it throws, the skin request is skipped because
                // both share one try block. The returned values are discarded here.
                await RequestCurrentLanguageAsync();
                await RequestCurrentSkinAsync();
            }
            catch (Exception exception)
            {
                _loggerService.LogMessage(this, exception.Message, Severity.Error);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sends the request without updating _lastSkin or raising SkinResponse. A null skin faults
        /// the returned task, since SendSetSkinMessageAsync reads skin.Id.
        /// </summary>
        public Task SetSkinAsync(Model.Skin skin)
        {
            return SendSetSkinMessageAsync(skin);
        }

        public Task SetLanguageAsync(Model.Language language)
        {
            return SendSetLanguageMessageAsync(language);
        }

        /// <summary>
        /// Returns an empty sequence instead of null when no model is loaded, so callers can always
        /// enumerate the result.
        /// </summary>
        public IEnumerable<Model.Skin> GetAvailableSkins()
        {
            if (!_modelService.ModelIsLoaded)
            {
                return Enumerable.Empty<Model.Skin>();
            }

            return _modelService.Model.Datapool.Skins;
        }

        public IEnumerable<Model.Language> GetAvailableLanguages()
        {
            if (!_modelService.ModelIsLoaded)
            {
                return Enumerable.Empty<Model.Language>();
            }

            return _modelService.Model.Datapool.Languages;
        }

        /// <summary>
        /// Returns null when disconnected, when the response is null, or when the id is not found
        /// or no model is loaded. Exceptions from GetResponseAsync propagate to the caller, and
        /// neither _lastLanguage nor LanguageResponse is touched.
        /// </summary>
        public async Task<Model.Language> RequestCurrentLanguageAsync()
        {
            if (!_connectionService.IsConnected)
            {
                return null;
            }

            var request = new GetLanguageRequest();
            var response = await _connectionService.GetResponseAsync<CurrentLanguageResponse>(request);

            return response != null ? FindLanguage(response.LanguageId) : null;
        }

        public async Task<Model.Skin> RequestCurrentSkinAsync()
        {
            if (!_connectionService.IsConnected)
            {
                return null;
            }
            var request = new GetSkinRequest();
            var response = await _connectionService.GetResponseAsync<CurrentSkinResponse>(request);

            return response != null ? FindSkin(response.SkinId) : null;
        }
        #endregion

        #region Internal/Private Methods

        /// <summary>
        /// Dispatches on the runtime message type; any message other than these two responses is
        /// ignored.
        /// </summary>
        private void MessageReceived(object sender, MessageReceivedEventArgs messageReceivedEventArgs)
        {
            if (messageReceivedEventArgs.Message is CurrentLanguageResponse message)
            {
                HandleLanguageResponseMessage(message);
            }
            else if (messageReceivedEventArgs.Message is CurrentSkinResponse skinMessage)
            {
                HandleSkinResponseMessage(skinMessage);
            }
        }

        /// <summary>
        /// An unknown id, or no loaded model, logs an error and leaves _lastSkin unchanged.
        /// Example: responses with ids A, A, B raise SkinResponse for A and then B, but not for the
        /// repeated A.
        /// </summary>
        private void HandleSkinResponseMessage(CurrentSkinResponse skinMessage)
        {
            var skin = FindSkin(skinMessage.SkinId);

            if (skin == null)
            {
                _loggerService.LogError(this, string.Format(Resources.GtfSkinId_Invalid, skinMessage.SkinId));
                return;
            }

            if (skin != _lastSkin)
            {
                _lastSkin = skin;
                SkinResponse.Raise(this, new CurrentSkinEventArgs(skin));
                _loggerService.LogInfo(this, string.Format(Resources.GtfSkinChanged, skin.Name));
            }
        }

        /// <summary>
        /// Same rules as HandleSkinResponseMessage, applied to languages and _lastLanguage.
        /// </summary>
        private void HandleLanguageResponseMessage(CurrentLanguageResponse languageMessage)
        {
            var language = FindLanguage(languageMessage.LanguageId);

            if (language == null)
            {
                _loggerService.LogError(this, string.Format(Resources.GtfLanguageId_Invalid, languageMessage.LanguageId));
                return;
            }

            if (language != _lastLanguage)
            {
                _lastLanguage = language;
                LanguageResponse.Raise(this, new CurrentLanguageEventArgs(language));
                _loggerService.LogInfo(this, string.Format(Resources.GtfLanguageChanged, language.Name));
            }
        }

        /// <summary>
        /// Completes once the message is sent; no response is awaited.
        /// </summary>
        private async Task SendSetSkinMessageAsync(Model.Skin skin)
        {
            var setSkinMessage = new SetSkin(skin.Id);
            await _connectionService.SendAsync(setSkinMessage);
        }

        private async Task SendSetLanguageMessageAsync(Model.Language language)
        {
            var message = new SetLanguage(language.Id);
            await _connectionService.SendAsync(message);
        }

        /// <summary>
        /// Finds the first skin whose Id equals skinId by ordinal string comparison, scanning in
        /// datapool order; returns null when no model is loaded or nothing matches.
        /// </summary>
        private Model.Skin FindSkin(string skinId)
        {
            if (!_modelService.ModelIsLoaded)
            {
                return null;
            }

            return _modelService.Model.Datapool.Skins.FirstOrDefault(x => x.Id == skinId);
        }

        private Model.Language FindLanguage(string languageId)
        {
            if (!_modelService.ModelIsLoaded)
            {
                return null;
            }

            return _modelService.Model.Datapool.Languages.FirstOrDefault(x => x.Id == languageId);
        }

        #endregion
    }
}
