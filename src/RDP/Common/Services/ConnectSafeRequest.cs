using System.Collections.Generic;
using System.ServiceModel;

namespace Zalviria.RDP.Common.Services
{
    /// <summary>
    /// Asks the data service to let this user connect from this machine.
    /// </summary>
    [MessageContract]
    public class ConnectSafeRequest
    {
        [MessageBodyMember(Order = 1)]
        public string Username { get; set; }

        [MessageBodyMember(Order = 2)]
        public string MachineName { get; set; }

        [MessageBodyMember(Order = 3)]
        public string MachineCode { get; set; }

        [MessageBodyMember(Order = 4)]
        public IList<string> MacAddresses { get; set; }
    }
}
