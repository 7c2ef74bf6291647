/*
 * Reads the "loggerView" section of the application configuration and exposes a size limit and a
 * remove count, which SettingsService hands out as unsigned values. Limit is checked on every read
 * and falls back to 1 MB when the configured value is not a power of two.
 */
using System;
using System.Configuration;
using log4net;

namespace Jaldanex.Guide.Monitor.Service
{
    internal class LoggerConfigurationSection : ConfigurationSection
    {
        private static readonly ILog Logger =
            LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private const int DEFAULT_LIMIT = 1024 * 1024; // 1 MB

        /// <summary>
        /// Null when the configuration has no loggerView section of this type, because the as cast
        /// yields null.
        /// </summary>
        public static LoggerConfigurationSection Settings { get; } =
            ConfigurationManager.GetSection("loggerView") as LoggerConfigurationSection;

        [ConfigurationPropertyAttribute("limit", IsRequired = false, DefaultValue = DEFAULT_LIMIT)]
        [IntegerValidator(ExcludeRange = false, MinValue = 0, MaxValue = Int32.MaxValue)]
        public int Limit
        {
            get
            {
                int limit = (int)this["limit"];
                // limit & (limit - 1) clears the lowest set bit, so the result is zero only for
                // powers of two and for zero: 4096 passes, while 6 gives 4 and falls back.
                if ((limit & (limit - 1)) != 0)
                {
                    Logger.Error($"Logger configuration \"limit\" property must be power of two! Using default value '{DEFAULT_LIMIT}'!");
                    limit = DEFAULT_LIMIT;
                }
                return limit;
            }
            set { this["limit"] = value; }
        }

        [ConfigurationPropertyAttribute("removeCount", IsRequired = false, DefaultValue = 51200)]
        [IntegerValidator(ExcludeRange = false, MinValue = 1, MaxValue = Int32.MaxValue)]
        public int RemoveCount
        {
            get { return (int)this["removeCount"]; }
            set { this["removeCount"] = value; }
        }
    }
}
