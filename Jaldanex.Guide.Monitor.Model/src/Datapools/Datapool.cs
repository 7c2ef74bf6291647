using System.Collections.Generic;

namespace Jaldanex.Guide.Monitor.Model.Datapools
{
    /// <summary>
    /// Represents a Guide data pool.
    /// </summary>
    public class Datapool
    {
        /// <summary>
        /// Constructor for the Datapool class.
        /// </summary>
        /// <param name="languages">List of supported datapool languages.</param>
        /// <param name="modules">List of datapool modules.</param>
        /// <param name="skins">List of supported datapool skins.</param>
        public Datapool(IEnumerable<Language> languages, IEnumerable<Module> modules, IEnumerable<Skin> skins)
        {
            Skins = skins;
            Languages = languages;
            Modules = modules;
        }

        /// <summary>
        /// Gets the list of supported datapool skins.
        /// </summary>
        public IEnumerable<Skin> Skins { get; private set; }

        /// <summary>
        /// Gets the list of supported datapool languages.
        /// </summary>        
        public IEnumerable<Language> Languages { get; private set; }

        /// <summary>
        /// Gets the list of datapool modules.
        /// </summary>
        public IEnumerable<Module> Modules { get; private set; }
    }
}
