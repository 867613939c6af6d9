using System.ServiceModel;

namespace Zalviria.RDP.Common.Services
{
    /// <summary>
    /// Asks for the file at the full path given.
    /// </summary>
    [MessageContract]
    public class DownloadFileRequest
    {
        [MessageBodyMember(Order = 1)]
        public string Username { get; set; }

        [MessageBodyMember(Order = 2)]
        public string File { get; set; }
    }
}
