/*
 * Exported through MEF as ISettingsService; reads and writes user settings in
 * Properties.Settings.Default and reads log limits from LoggerConfigurationSection. In Initialize,
 * a locale given on the command line overrides the stored UI language and sets a flag. The stored
 * language then becomes the default culture for new threads. Each setter saves at once, while
 * Initialize changes the language without saving. Recent configurations are kept newest first and
 * capped at five.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using log4net;
using Jaldanex.Guide.Monitor.Service.Exceptions;

namespace Jaldanex.Guide.Monitor.Service
{
    [Export(typeof(ISettingsService))]
    internal class SettingsService : ISettingsService
    {
        private static readonly ILog Logger =
            LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        internal const int MAX_RECENT_CONFIGURATIONS = 5;

        /// <summary>
        /// True only after Initialize has received a non-null locale; nothing resets it.
        /// </summary>
        private Boolean _isSetByCommandLine;

        [ImportingConstructor]
        public SettingsService()
        {
            _isSetByCommandLine = false;
        }

        public void Initialize(string localeString)
        {
            try
            {
                if (localeString != null)
                {
                    Properties.Settings.Default.UiLanguage = localeString;
                    _isSetByCommandLine = true;
                }
                // An unknown culture name throws CultureNotFoundException here, which the catch
                // logs; the setting keeps that value in memory.
                var currentCulture = new CultureInfo(Properties.Settings.Default.UiLanguage);
                CultureInfo.DefaultThreadCurrentCulture = currentCulture;
                CultureInfo.DefaultThreadCurrentUICulture = currentCulture;
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to set the localization " + localeString, ex);
            }
        }

        public void SetSelectedLanguage(string languageId)
        {
            Properties.Settings.Default.UiLanguage = languageId;
            Properties.Settings.Default.Save();
        }

        public void SetConnectionPort(int port)
        {
            Properties.Settings.Default.ConnectionPort = port;
            Properties.Settings.Default.Save();
        }

        public void SetConnectionHost(string host)
        {
            Properties.Settings.Default.ConnectionHost = host;
            Properties.Settings.Default.Save();
        }

        public void AddRecentlyOpenedConfiguration(string configurationFilePath)
        {
            var recentConfigurations = Properties.Settings.Default.RecentConfigurations ??
                                   new System.Collections.Specialized.StringCollection();
            // Removing first keeps each path only once: adding b to [a, b, c] gives [b, a, c].
            recentConfigurations.Remove(configurationFilePath);
            recentConfigurations.Insert(0, configurationFilePath);
            // Trims from index five onward, so after an insert the sixth and oldest entry is
            // dropped.
            while (recentConfigurations.Count > MAX_RECENT_CONFIGURATIONS)
            {
                recentConfigurations.RemoveAt(MAX_RECENT_CONFIGURATIONS);
            }
            Properties.Settings.Default.RecentConfigurations = recentConfigurations;
            Properties.Settings.Default.Save();
        }

        public IEnumerable<String> RecentConfigurations()
        {
            // Stores an empty collection on first use so that the result is never null; ToList
            // returns a copy, so callers cannot change the stored setting.
            if (Properties.Settings.Default.RecentConfigurations == null)
            {
                Properties.Settings.Default.RecentConfigurations =
                    new System.Collections.Specialized.StringCollection();
            }
            return Properties.Settings.Default.RecentConfigurations.Cast<String>().ToList();
        }

        //Logger
        public uint LogLimit()
        {
            // Throws NullReferenceException when the loggerView section is absent, because
            // Settings is then null.
            return (uint)LoggerConfigurationSection.Settings.Limit;
        }

        public uint LogChunkRemoveSize()
        {
            return (uint)LoggerConfigurationSection.Settings.RemoveCount;
        }

        public bool IsUiLanguageSetByCommandLine()
        {
            return _isSetByCommandLine;
        }

        //Getters
        public String UiLanguage()
        {
            return Properties.Settings.Default.UiLanguage;
        }
        public Int32 ConnectionPort()
        {
            return Properties.Settings.Default.ConnectionPort;
        }
        public String ConnectionHost()
        {
            return Properties.Settings.Default.ConnectionHost;
        }

        public void Reset()
        {
            // Restores the default values in memory; unlike the setters, it does not call Save.
            Properties.Settings.Default.Reset();
        }
    }
}
