using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Model;

namespace Jaldanex.Guide.Monitor.Scripting.MonitorContext
{
    /// <summary>
    /// Interface that contains the methods that involve aspects of the current model.
    /// </summary>
    /// Model aspects are:
    /// <list type="bullet">
    /// <item>
    /// <term>Skins</term>
    /// <description>The name of the skin of the guidemodel.</description>
    /// </item>
    /// <item>
    /// <term>Languages</term>
    /// <description>The language that the texts will be translated into.</description>
    /// </item>
    /// </list>
    public interface IAspectContext
    {
        /// <summary>
        /// Get the current language of the running guide model.
        /// </summary>
        Task<Language> GetCurrentLanguage();

        /// <summary>
        /// Set the current language of the running guide model.
        /// </summary>
        Task SetLanguage(string languageName);

        /// <summary>
        /// Get the current skin of the running guide model.
        /// </summary>
        Task<Skin> GetCurrentSkin();

        /// <summary>
        /// Set the current skin for the model.
        /// </summary>
        Task SetSkin(string skinName);
    }
}
