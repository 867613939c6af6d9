using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace Zalviria.Win.Core.Utilities
{
    /// <summary>
    /// Identifies this machine to the data service.
    /// </summary>
    public static class MachineInfo
    {
        public static string Name
        {
            get { return Environment.MachineName; }
        }

        /// <summary>
        /// The MAC address of each network interface that has one, with the interface's name.
        /// </summary>
        public static IDictionary<string, string> MacAddresses
        {
            get
            {
                var addresses = new Dictionary<string, string>();

                foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    string address = networkInterface.GetPhysicalAddress().ToString();

                    if (!WinUtility.IsNullOrWhiteSpace(address) && !addresses.ContainsKey(address))
                        addresses.Add(address, networkInterface.Name);
                }

                return addresses;
            }
        }

        /// <summary>
        /// An MD5 hash, in hex, of the machine's name and its sorted MAC addresses, so it stays the
        /// same from one run to the next.
        /// </summary>
        public static string Code
        {
            get
            {
                string text = Name + "|" + string.Join("|", MacAddresses.Keys.OrderBy(t => t));

                using (var md5 = MD5.Create())
                {
                    byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));

                    return BitConverter.ToString(hash).Replace("-", string.Empty);
                }
            }
        }
    }
}
