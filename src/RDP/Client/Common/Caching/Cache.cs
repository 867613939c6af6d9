using System;
using System.Collections.Generic;
using System.Configuration;
using Zalviria.RDP.Client.Common.Enumerations;

namespace Zalviria.RDP.Client.Common.Caching
{
    /// <summary>
    /// The program's settings, read from its appSettings under the CacheItem names on first use.
    /// </summary>
    public static class Cache
    {
        private static IDictionary<CacheItem, string> items;

        /// <summary>
        /// FALSE when the setting is missing or is not a boolean.
        /// </summary>
        public static bool PrintWithAdobe
        {
            get
            {
                bool value;
                return bool.TryParse(Get(CacheItem.PrintWithAdobe), out value) && value;
            }
        }

        /// <summary>
        /// Reads every setting again from the program's configuration file.
        /// </summary>
        public static void Refresh()
        {
            var map = new ExeConfigurationFileMap() { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
            KeyValueConfigurationCollection appSettings = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).AppSettings.Settings;

            var settings = new Dictionary<CacheItem, string>();
            foreach (CacheItem item in Enum.GetValues(typeof(CacheItem)))
                settings[item] = null == appSettings[item.ToString()] ? null : appSettings[item.ToString()].Value;

            items = settings;
        }

        private static string Get(CacheItem item)
        {
            if (null == items) Refresh();

            return items[item];
        }
    }
}
