// Stand-in for the data service that runs on the remote server, which can't be had here: the
// server side of IDataService over a root folder, where ROOT/<user>/ holds Upload/, Download/ and
// Print/. Start it with: mono DataService.exe ROOT
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Xml;
using Zalviria.RDP.Common.Services;

namespace DataService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class DataService : IDataService
    {
        public const string Address = "http://localhost:8523/DataService";

        private string root;

        // The machine code that each connected user connected from.
        private IDictionary<string, string> connections = new Dictionary<string, string>();

        public DataService(string root)
        {
            this.root = root;
        }

        public static void Main(string[] args)
        {
            using (ServiceHost host = Host(args[0]))
            {
                Console.WriteLine("Data service at {0} over {1}; Ctrl+C stops it.", Address, Path.GetFullPath(args[0]));
                Thread.Sleep(Timeout.Infinite);
            }
        }

        /// <summary>
        /// Opens the service over root on basic HTTP with streamed transfer, at Address.
        /// </summary>
        public static ServiceHost Host(string root)
        {
            var binding = new BasicHttpBinding()
                          {
                              TransferMode = TransferMode.Streamed,
                              MaxReceivedMessageSize = long.MaxValue,
                              ReaderQuotas = XmlDictionaryReaderQuotas.Max
                          };

            var host = new ServiceHost(new DataService(root));
            host.AddServiceEndpoint(typeof(IDataService), binding, Address);
            host.Open();

            return host;
        }

        /// <summary>
        /// Refuses a user with no folder, and a user already connected from another machine code.
        /// </summary>
        public ConnectSafeResponse ConnectSafe(ConnectSafeRequest request)
        {
            lock (connections)
            {
                string machineCode;

                if (!Directory.Exists(Path.Combine(root, request.Username)))
                    return new ConnectSafeResponse() { Status = false, Message = "Unknown user " + request.Username + "." };

                if (connections.TryGetValue(request.Username, out machineCode) && machineCode != request.MachineCode)
                    return new ConnectSafeResponse() { Status = false, Message = request.Username + " is already connected from another machine." };

                connections[request.Username] = request.MachineCode;

                return new ConnectSafeResponse() { Status = true, Message = request.Username + " is connected from " + request.MachineName + "." };
            }
        }

        public void DisconnectSafe(DisconnectSafeRequest request)
        {
            lock (connections)
            {
                connections.Remove(request.Username);
            }
        }

        /// <summary>
        /// Takes the oldest document out of the user's Print folder; a Length of 0 when it is empty.
        /// </summary>
        public DownloadPrintResponse Download(DownloadPrintRequest request)
        {
            FileInfo file = new DirectoryInfo(Folder(request.Username, "Print")).GetFiles()
                .OrderBy(t => t.LastWriteTimeUtc).FirstOrDefault();

            if (null == file)
                return new DownloadPrintResponse() { Name = string.Empty, Length = 0, Data = new MemoryStream() };

            var data = new MemoryStream(File.ReadAllBytes(file.FullName));
            file.Delete();

            return new DownloadPrintResponse() { Name = file.Name, Length = data.Length, Data = data };
        }

        public ListFileResponse ListFiles(ListFileRequest request)
        {
            string upload = Folder(request.Username, "Upload");
            string download = Folder(request.Username, "Download");

            return new ListFileResponse()
                   {
                       UploadFilePath = upload, UploadFiles = Directory.GetFiles(upload),
                       DownloadFilePath = download, DownloadFiles = Directory.GetFiles(download)
                   };
        }

        public void UploadFile(UploadFileRequest request)
        {
            using (FileStream file = File.Create(Path.Combine(Folder(request.Username, "Upload"), Path.GetFileName(request.Name))))
            {
                request.Data.CopyTo(file);

                if (file.Length != request.Length)
                    throw new FaultException(string.Format("{0} bytes came of the {1} announced.", file.Length, request.Length));
            }
        }

        public DownloadFileResponse DownloadFile(DownloadFileRequest request)
        {
            return new DownloadFileResponse() { Length = new FileInfo(request.File).Length, Data = File.OpenRead(request.File) };
        }

        public void DeleteFile(DeleteFileRequest request)
        {
            File.Delete(request.File);
        }

        private string Folder(string username, string name)
        {
            return Path.GetFullPath(Path.Combine(root, username, name));
        }
    }
}
