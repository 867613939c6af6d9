using System.ServiceModel;

namespace Zalviria.RDP.Common.Services
{
    /// <summary>
    /// Tells the data service that the user has disconnected.
    /// </summary>
    [MessageContract]
    public class DisconnectSafeRequest
    {
        [MessageBodyMember(Order = 1)]
        public string Username { get; set; }
    }
}
