/*
 * A WCF service contract for the client's data service in which each operation takes a single
 * request object. It covers session connect and disconnect, print download, and file listing,
 * upload, download and deletion; ServiceWrapper calls each of these through ServiceHelper.
 */
using System.ServiceModel;
using Zalviria.Win.Core.Services;

namespace Zalviria.RDP.Common.Services
{
    [ServiceContract]
    public interface IDataService : IService
    {
        [OperationContract]
        ConnectSafeResponse ConnectSafe(ConnectSafeRequest request);

        [OperationContract]
        void DisconnectSafe(DisconnectSafeRequest request);

        [OperationContract]
        DownloadPrintResponse Download(DownloadPrintRequest request);

        [OperationContract]
        ListFileResponse ListFiles(ListFileRequest request);

        [OperationContract]
        void UploadFile(UploadFileRequest request);

        [OperationContract]
        DownloadFileResponse DownloadFile(DownloadFileRequest request);

        [OperationContract]
        void DeleteFile(DeleteFileRequest request);
    }
}
