using System;
using System.Collections.Generic;

namespace Jaldanex.Guide.Monitor.Service.AspectService
{
    public class AvailableLanguagesEventArgs : EventArgs
    {
        /// <summary>
        /// List contains all available <see cref="Model.Language"/> on the system.
        /// </summary>
        public IEnumerable<Model.Language> AvailableLanguages { get; private set; }

        public AvailableLanguagesEventArgs(IEnumerable<Model.Language> languages)
        {
            AvailableLanguages = languages;
        }
    }
}
