using System;
using System.IO;
using System.ServiceModel;

namespace Zalviria.RDP.Common.Services
{
    /// <summary>
    /// The contents of the file asked for.
    /// </summary>
    [MessageContract]
    public class DownloadFileResponse : IDisposable
    {
        [MessageHeader(MustUnderstand = true)]
        public long Length { get; set; }

        [MessageBodyMember(Order = 1)]
        public Stream Data { get; set; }

        /// <summary>
        /// Closes Data.
        /// </summary>
        public void Dispose()
        {
            if (null != Data)
            {
                Data.Close();
                Data = null;
            }
        }
    }
}
