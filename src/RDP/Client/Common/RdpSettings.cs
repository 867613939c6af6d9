using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zalviria.RDP.Client.Common
{
    /// <summary>
    /// The settings of a remote connection, and the JSON helpers that store them.
    /// </summary>
    public class RdpSettings
    {
        private string server;

        /// <summary>
        /// IP or name of the remote server.
        /// </summary>
        public string Server
        {
            get { return server; }
            set { server = value; }
        }

        /// <summary>
        /// Returns null for a null or empty text.
        /// </summary>
        protected static T Deserialize<T>(string json) where T : class
        {
            if (string.IsNullOrEmpty(json)) return null;

            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// Returns null for a null or empty text.
        /// </summary>
        protected static List<T> DeserializeList<T>(string json)
        {
            return Deserialize<List<T>>(json);
        }

        protected static string SerializeList<T>(List<T> list)
        {
            return JsonConvert.SerializeObject(list);
        }
    }
}
