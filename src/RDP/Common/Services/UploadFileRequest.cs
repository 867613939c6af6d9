/*
 * Carries one upload as a streamed WCF message. A streamed message's body may hold only the
 * stream, so the user, the file name and the byte count travel as headers. Dispose closes that
 * stream.
 */
using System;
using System.IO;
using System.ServiceModel;

namespace Zalviria.RDP.Common.Services
{
    /// <summary>
    /// A file to write into the user's upload folder.
    /// </summary>
    [MessageContract]
    public class UploadFileRequest : IDisposable
    {
        [MessageHeader(MustUnderstand = true)]
        public string Username { get; set; }

        [MessageHeader(MustUnderstand = true)]
        public string Name { get; set; }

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
                // Clearing Data makes a second Dispose do nothing.
                Data = null;
            }
        }
    }
}
