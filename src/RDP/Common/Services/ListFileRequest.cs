using System.ServiceModel;

namespace Zalviria.RDP.Common.Services
{
    /// <summary>
    /// Asks for the user's upload and download folders and their files.
    /// </summary>
    [MessageContract]
    public class ListFileRequest
    {
        [MessageBodyMember(Order = 1)]
        public string Username { get; set; }
    }
}
