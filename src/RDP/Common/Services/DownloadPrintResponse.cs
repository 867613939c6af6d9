using System;
using System.IO;
using System.ServiceModel;

namespace Zalviria.RDP.Common.Services
{
    /// <summary>
    /// The pending print document; a Length of 0 when there is none.
    /// </summary>
    [MessageContract]
    public class DownloadPrintResponse : IDisposable
    {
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
                Data = null;
            }
        }
    }
}
