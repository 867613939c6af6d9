using System.ServiceModel;

namespace Zalviria.RDP.Common.Services
{
    /// <summary>
    /// Whether the user may connect and, when not, why.
    /// </summary>
    [MessageContract]
    public class ConnectSafeResponse
    {
        [MessageBodyMember(Order = 1)]
        public bool Status { get; set; }

        [MessageBodyMember(Order = 2)]
        public string Message { get; set; }
    }
}
