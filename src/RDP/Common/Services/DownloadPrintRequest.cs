using System.ServiceModel;

namespace Zalviria.RDP.Common.Services
{
    /// <summary>
    /// Asks for the user's pending print document.
    /// </summary>
    [MessageContract]
    public class DownloadPrintRequest
    {
        [MessageBodyMember(Order = 1)]
        public string Username { get; set; }
    }
}
