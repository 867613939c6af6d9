/*
 * Client-side calls to the remote IDataService for session connect and disconnect, print
 * retrieval, and file listing, upload, download and deletion. Each method puts the server name
 * into LocalResources.DataServiceUrl, builds a request and runs the operation through
 * ServiceHelper<IDataService>.Call, with the lambda capturing any response. Stream results are
 * copied to disk in 512 KB chunks, and finally blocks close streams and responses even when a call
 * or write throws. Exceptions are not caught here and reach the caller.
 */
using System.Collections.Generic;
using System.IO;
using Zalviria.RDP.Client.Common.Resources;
using Zalviria.RDP.Common.Services;
using Zalviria.Win.Core.Services;

namespace Zalviria.RDP.Client.BAL
{
    public static class ServiceWrapper
    {
        #region Public Methods.

        /// <summary>
        /// Returns the response's Status as Key and its Message as Value.
        /// </summary>
        public static KeyValuePair<bool, string> ConnectSafe(string server, string username, string machineName, string machineCode, IList<string> macAddresses)
        {
            string uri = string.Format(LocalResources.DataServiceUrl, server);

            var request = new ConnectSafeRequest()
                          {
                              Username = username, MachineName = machineName,
                              MachineCode = machineCode, MacAddresses = macAddresses
                          };

            ConnectSafeResponse response = null;

            // The lambda assigns the outer response, so that variable is set only if Call invokes
            // the operation.
            ServiceHelper<IDataService>.Call((service) => { response = service.ConnectSafe(request); }, uri, 10);

            return new KeyValuePair<bool, string>(response.Status, response.Message);
        }

        public static void DisconnectSafe(string server, string username)
        {
            string uri = string.Format(LocalResources.DataServiceUrl, server);

            var request = new DisconnectSafeRequest() { Username = username };

            ServiceHelper<IDataService>.Call((service) => { service.DisconnectSafe(request); }, uri, 10);
        }

        public static string DownloadPrintDocument(string server, string username)
        {
            DownloadPrintRequest request = null;
            DownloadPrintResponse response = null;

            FileStream fileStream = null;
            string filePath = string.Empty;

            try
            {
                string uri = string.Format(LocalResources.DataServiceUrl, server);

                request = new DownloadPrintRequest() { Username = username };

                ServiceHelper<IDataService>.Call((service) => { response = service.Download(request); }, uri, 10);

                // When there is no response or the data is empty, an empty path is returned and
                // nothing is written; the finally block still disposes the response.
                if (null == response || 0 >= response.Length) return filePath;

                string directory = LocalResources.PrintFolder;
                // The print folder is created on demand.
                if (!Directory.Exists(directory)) Directory.CreateDirectory(directory);

                // Only the file name part of the server's name is kept, so any folder in it is
                // dropped and the file lands in PrintFolder. FileMode.Create overwrites an
                // existing file of that name.
                filePath = Path.Combine(directory, Path.GetFileName(response.Name));
                fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write);

                // The data is copied in 524288-byte chunks until Read returns 0, and only the
                // bytes actually read are written.
                int chunkSize = 1024 * 512;
                byte[] buffer = new byte[chunkSize];

                int bytesRead = response.Data.Read(buffer, 0, buffer.Length);

                while (bytesRead > 0)
                {
                    fileStream.Write(buffer, 0, bytesRead);

                    buffer = new byte[chunkSize];
                    bytesRead = response.Data.Read(buffer, 0, buffer.Length);
                }

                // FileStream.Name gives the full path of the written file.
                filePath = fileStream.Name;
            }
            finally
            {
                if (null != fileStream)
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }

                if (null != response)
                {
                    response.Dispose();
                }
            }

            return filePath;
        }

        public static IDictionary<string, object> ListFiles(string server, string username)
        {
            string uri = string.Format(LocalResources.DataServiceUrl, server);

            var request = new ListFileRequest() { Username = username };

            ListFileResponse response = null;

            ServiceHelper<IDataService>.Call((service) => { response = service.ListFiles(request); }, uri, 10);

            var result = new Dictionary<string, object>();
            // A null response yields an empty dictionary, so callers must check for the keys
            // before reading them.
            if (null == response) return result;


            // The keys are UploadFilePath, UploadFiles, DownloadFilePath and DownloadFiles. Each
            // list holds pairs of bare file name and the server's full path, e.g. (a.txt,
            // <folder>\a.txt).
            result.Add("UploadFilePath", response.UploadFilePath);

            var uploadFiles = new List<KeyValuePair<string, string>>();
            foreach (string file in response.UploadFiles)
            {
                uploadFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(file), file));
            }
            result.Add("UploadFiles", uploadFiles);

            result.Add("DownloadFilePath", response.DownloadFilePath);

            var downloadFiles = new List<KeyValuePair<string, string>>();
            foreach (string file in response.DownloadFiles)
            {
                downloadFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(file), file));
            }
            result.Add("DownloadFiles", downloadFiles);

            return result;
        }

        public static void UploadFile(string server, string username, string file)
        {
            UploadFileRequest request = null;

            FileStream fileStream = null;

            try
            {
                string uri = string.Format(LocalResources.DataServiceUrl, server);

                // The local file is opened read-only and passed in the request as an open stream
                // together with its length.
                fileStream = new FileStream(file, FileMode.Open, FileAccess.Read);

                request = new UploadFileRequest()
                          {
                              Username = username,
                              Name = Path.GetFileName(file),
                              Data = fileStream,
                              Length = fileStream.Length
                          };
                ServiceHelper<IDataService>.Call((service) => service.UploadFile(request), uri, 10);

            }
            finally
            {
                // The stream is closed after Call returns, so the upload must have read it by
                // then.
                if (null != fileStream)
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }

                if (null != request)
                {
                    request.Dispose();
                }
            }
        }

        public static void DownloadFile(string server, string username, string remoteFile, string localFile)
        {
            DownloadFileRequest request = null;
            DownloadFileResponse response = null;
            FileStream fileStream = null;

            try
            {
                string uri = string.Format(LocalResources.DataServiceUrl, server);

                request = new DownloadFileRequest() { Username = username, File = remoteFile };

                ServiceHelper<IDataService>.Call((service) => { response = service.DownloadFile(request); }, uri, 10);

                // When the server returns no data, nothing is written and localFile is not
                // created.
                if (null == response || 0 >= response.Length) return;

                // FileMode.Create replaces any existing local file.
                fileStream = new FileStream(localFile, FileMode.Create, FileAccess.Write);

                int chunkSize = 1024 * 512;
                byte[] buffer = new byte[chunkSize];
                int bytesRead = response.Data.Read(buffer, 0, buffer.Length);

                while (bytesRead > 0)
                {
                    fileStream.Write(buffer, 0, bytesRead);

                    buffer = new byte[chunkSize];
                    bytesRead = response.Data.Read(buffer, 0, buffer.Length);
                }
            }
            finally
            {
                if (null != fileStream)
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }

                if (null != response)
                {
                    response.Dispose();
                }
            }
        }

        public static void DeleteFile(string server, string username, string file)
        {
            string uri = string.Format(LocalResources.DataServiceUrl, server);

            var request = new DeleteFileRequest() { Username = username, File = file };

            // Nothing is returned; success shows only in the call not throwing.
            ServiceHelper<IDataService>.Call((service) => { service.DeleteFile(request); }, uri, 10);
        }

        #endregion
    }
}
