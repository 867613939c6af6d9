using System.ServiceModel;

namespace Zalviria.RDP.Common.Services
{
    /// <summary>
    /// Asks to delete the file at the full path given.
    /// </summary>
    [MessageContract]
    public class DeleteFileRequest
    {
        [MessageBodyMember(Order = 1)]
        public string Username { get; set; }

        [MessageBodyMember(Order = 2)]
        public string File { get; set; }
    }
}
