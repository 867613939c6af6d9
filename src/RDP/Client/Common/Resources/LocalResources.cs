using System.IO;
using System.Windows.Forms;

namespace Zalviria.RDP.Client.Common.Resources
{
    public static class LocalResources
    {
        /// <summary>
        /// The data service's address; {0} is the server's name.
        /// </summary>
        public static string DataServiceUrl
        {
            get { return "http://{0}:8523/DataService"; }
        }

        /// <summary>
        /// The saved remote connections, beside the program.
        /// </summary>
        public static string ServerInfoFile
        {
            get { return Path.Combine(Application.StartupPath, "ServerInfo.json"); }
        }

        /// <summary>
        /// Where downloaded print documents are kept, beside the program.
        /// </summary>
        public static string PrintFolder
        {
            get { return Path.Combine(Application.StartupPath, "Print"); }
        }
    }
}
