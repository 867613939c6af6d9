using System.ServiceModel;

namespace Zalviria.RDP.Common.Services
{
    /// <summary>
    /// The user's upload and download folders and the full paths of their files.
    /// </summary>
    [MessageContract]
    public class ListFileResponse
    {
        [MessageBodyMember(Order = 1)]
        public string UploadFilePath { get; set; }

        [MessageBodyMember(Order = 2)]
        public string[] UploadFiles { get; set; }

        [MessageBodyMember(Order = 3)]
        public string DownloadFilePath { get; set; }

        [MessageBodyMember(Order = 4)]
        public string[] DownloadFiles { get; set; }
    }
}
