/*
 * Script-facing access to the current language and skin. The getters pass straight through to the
 * aspect service. The setters first resolve a name against the service's available languages or
 * skins.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Scripting.Exceptions;
using Jaldanex.Guide.Monitor.Service.AspectService;

namespace Jaldanex.Guide.Monitor.Scripting.MonitorContext
{
    [Export(typeof(IAspectContext))]
    internal class AspectContext : IAspectContext
    {
        private readonly IAspectService _aspectService;

        public AspectContext(IAspectService aspectService)
        {
            _aspectService = aspectService;
        }

        /// <summary>
        /// Language and skin lookups use exact, case-sensitive name equality, and the first match
        /// wins.
        /// </summary>
        public Task<Language> GetCurrentLanguage()
        {
            return _aspectService.RequestCurrentLanguageAsync();
        }
        public Task SetLanguage(string languageName)
        {
            var language = _aspectService.GetAvailableLanguages().FirstOrDefault(lang => lang.Name == languageName);
            if (language == null)
            {
                // This is thrown synchronously, not returned as a faulted task.
                // Script.HandleException logs only its message, for example "No language found
                // with name 'xx'".
                throw new ScriptExecutionException($"No language found with name '{languageName}'");
            }
            return _aspectService.SetLanguageAsync(language);
        }
        public Task<Skin> GetCurrentSkin()
        {
            return _aspectService.RequestCurrentSkinAsync();
        }
        public Task SetSkin(string skinName)
        {
            var skin = _aspectService.GetAvailableSkins().FirstOrDefault(s => s.Name == skinName);
            if (skin == null)
            {
                // Same rule as SetLanguage: an unknown skin name fails before the service is asked
                // to change anything.
                throw new ScriptExecutionException($"No skin found with name '{skinName}'");
            }
            return _aspectService.SetSkinAsync(skin);
        }
    }
}
