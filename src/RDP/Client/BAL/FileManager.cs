/*
 * Wraps the remote file operations of ServiceWrapper for one server and user, both fixed at
 * construction. Each public method passes those two values plus its own arguments to
 * ServiceWrapper. On any exception it logs the error against the server and throws a
 * BusinessException with a fixed code from 50 to 53 and a short message.
 */
using System;
using System.Collections.Generic;

using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.RDP.Client.BAL
{
    public class FileManager
    {
        private string _server;
        private string _username;

        /// <summary>
        /// Both values are stored as given, with no null check, and every later call reuses them.
        /// </summary>
        public FileManager(string server, string username)
        {
            Server = server;
            Username = username;
        }

        #region Properties

        private string Server
        {
            get { return _server; }
            set { _server = value; }
        }
        private string Username
        {
            get { return _username; }
            set { _username = value; }
        }

        #endregion

        public IDictionary<string, object> ListFiles()
        {
            IDictionary<string, object> files = null;

            try
            {
                files = ServiceWrapper.ListFiles(Server, Username);

                // A null result from the service becomes an empty dictionary, so a successful call
                // never returns null.
                if (files == null)
                    files = new Dictionary<string, object>();
            }
            catch (Exception ex)
            {
                // The exception is logged before the rethrow because the new BusinessException is
                // given only the code and message, not the original exception.
                LogHelper.WriteLog(ex, Server);

                throw new BusinessException(50, "Could not list the files.");
            }

            return files;
        }

        public void UploadFile(string file)
        {
            try
            {
                ServiceWrapper.UploadFile(Server, Username, file);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex, Server);

                throw new BusinessException(51, "Could not upload the file.");
            }
        }

        public void DownloadFile(string remoteFile, string localFile)
        {
            try
            {
                // The remote path is passed before the local path.
                ServiceWrapper.DownloadFile(Server, Username, remoteFile, localFile);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex, Server);

                throw new BusinessException(52, "Could not download the file.");
            }
        }

        public void DeleteFile(string file)
        {
            try
            {
                ServiceWrapper.DeleteFile(Server, Username, file);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex, Server);

                throw new BusinessException(53, "Could not delete the file.");
            }
        }
    }
}
