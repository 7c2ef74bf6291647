using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Service.Datapool;

namespace Jaldanex.Guide.Monitor.Service.AspectService
{
    public interface IAspectService
    {
        /// <summary>
        /// Get a list available <see cref="Model.Skin"/>s.
        /// </summary>
        /// <returns>List of available <see cref="Model.Skin"/>.</returns>
        IEnumerable<Model.Skin> GetAvailableSkins();

        /// <summary>
        /// Get a list available <see cref="Model.Language"/>s.
        /// </summary>
        /// <returns>List of available <see cref="Model.Language"/>.</returns>
        IEnumerable<Model.Language> GetAvailableLanguages();

        /// <summary>
        /// Send the message to set a new <see cref="Model.Skin"/> to the server.
        /// </summary>
        /// <param name="skin">New skin to set.</param>
        Task SetSkinAsync(Model.Skin skin);

        /// <summary>
        /// Send the message to ask for the currently used <see cref="Model.Skin"/> and awaits the response.
        /// </summary>
        /// <returns>The current <see cref="Model.Skin"/> or null if not successful.</returns>
        Task<Model.Skin> RequestCurrentSkinAsync();

        /// <summary>
        /// Called if server responded with the current <see cref="Model.Skin"/>.
        /// </summary>
        event EventHandler<CurrentSkinEventArgs> SkinResponse;

        /// <summary>
        /// Send the message to set a new <see cref="Model.Language"/> to the server.
        /// </summary>
        /// <param name="language">New language to set.</param>
        Task SetLanguageAsync(Model.Language language);

        /// <summary>
        /// Send the message to ask for the currently used <see cref="Model.Language"/> and awaits the response.
        /// </summary>
        /// <returns>The current <see cref="Model.Language"/> or null if not successful.</returns>
        Task<Model.Language> RequestCurrentLanguageAsync();

        /// <summary>
        /// Called if server responded with the current <see cref="Model.Language"/>.
        /// </summary>
        event EventHandler<CurrentLanguageEventArgs> LanguageResponse;

        /// <summary>
        /// Called if the list of available <see cref="Model.Language"/> has been changed.
        /// </summary>
        /// <remarks>
        /// The event args contain the list of languages. It can also be retrieved by calling <see cref="IAspectService.GetAvailableLanguages"/>.
        /// </remarks>
        event EventHandler<AvailableLanguagesEventArgs> AvailableLanguagesChanged;

        /// <summary>
        /// Called if the list of available <see cref="Model.Skin"/> has been changed.
        /// </summary>
        /// <remarks>
        /// The event args contain the list of skins. It can also be retrieved by calling <see cref="IAspectService.GetAvailableSkins"/>.
        /// </remarks>
        event EventHandler<AvailableSkinsEventArgs> AvailableSkinsChanged;
    }
}
