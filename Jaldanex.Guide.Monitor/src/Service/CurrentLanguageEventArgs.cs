/*
 * Carries a Language as event data; the constructor sets it once and handlers can only read it.
 */
using System;
using Jaldanex.Guide.Monitor.Model;

namespace Jaldanex.Guide.Monitor.Service
{
    public class CurrentLanguageEventArgs : EventArgs
    {
        public Language CurrentLanguage { get; private set; }

        public CurrentLanguageEventArgs(Language language)
        {
            CurrentLanguage = language;
        }
    }
}
