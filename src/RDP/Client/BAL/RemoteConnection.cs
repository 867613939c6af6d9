/*
 * Keeps a per-user list of remote connection records in one data file that every Windows user on
 * the machine shares, and adds helpers to ping a host, check a connection through a service call,
 * and decode a pasted connection string. Every store operation goes through Read, which loads and
 * deserializes the whole file, and then keeps only entries whose AccessedBy equals the current
 * Environment.UserName. Save and Remove set aside the other users' entries, change only the
 * current user's, and send the combined list to Write, so every change rewrites the whole file.
 * Failures are logged and rethrown as BusinessException with a code for each operation, and the
 * Server value inherited from RdpSettings is the key for every match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Zalviria.Logging;
using Zalviria.RDP.Client.Common.Caching;
using Zalviria.RDP.Client.Common.Resources;
using Zalviria.RDP.Client.DAL;
using Zalviria.RDP.Common.Enumerations;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Utilities;

namespace Zalviria.RDP.Client.BAL
{
    /// <summary>
    /// Records a remote connection.
    /// </summary>
    public class RemoteConnection : Common.RdpSettings
    {
        /// <summary>
        /// Compared with Environment.UserName using case-sensitive string Equals; a null value
        /// never matches, so such entries count as another user's, are kept by Save and Remove, and
        /// never appear in List or Get.
        /// </summary>
        private string accessedBy;
        /// <summary>
        /// Only List reads this, to order entries newest first when it returns a limited selection.
        /// </summary>
        private DateTime accessedOn;

        /// <summary>
        /// The user name who was accessing the remote connection last time.
        /// </summary>
        public string AccessedBy
        {
            get { return accessedBy; }
            set { accessedBy = value; }
        }

        /// <summary>
        /// The date when the remote connection was accessed last time.
        /// </summary>
        public DateTime AccessedOn
        {
            get { return accessedOn; }
            set { accessedOn = value; }
        }

        /// <summary>
        /// Reads the remote connections from the file system.
        /// </summary>
        /// <returns>A generic list of remote connections.</returns>
        private IList<RemoteConnection> Read()
        {
            // May stay null if deserialization yields nothing; every caller swaps a null result
            // for an empty list.
            IList<RemoteConnection> list = null;
            DataFile db = null;
            try
            {
                try
                {
                    // The DataFile is created inside the try so that the finally block disposes it
                    // even when reading or deserializing fails.
                    db = new DataFile(LocalResources.ServerInfoFile);
                    var json = db.Read();
                    list = DeserializeList<RemoteConnection>(json);
                }
                catch (DatabaseException ex)
                {
                    // DatabaseException is passed up without logging, so callers can catch it on
                    // its own; any other failure is logged and reported as a
                    // SerializationException with code 26.
                    throw ex;
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(ex);
                    throw new SerializationException(26, "Could not deserialize the remote connection.");
                }
            }
            finally
            {
                if (db != null)
                    db.Dispose();
            }

            return list;
        }

        /// <summary>
        /// Writes the remote connections to the file system.
        /// </summary>
        /// <param name="servers">A list of remote connections to write.</param>
        private void Write(IList<RemoteConnection> servers)
        {
            DataFile db = null;
            try
            {
                try
                {
                    // The JSON is built before the DataFile is created, so a serialization failure
                    // ends with code 25 before any DataFile exists.
                    var json = SerializeList(servers.ToList());
                    db = new DataFile(LocalResources.ServerInfoFile);
                    db.Write(json);
                }
                catch (DatabaseException ex)
                {
                    throw ex;
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(ex);
                    throw new SerializationException(25, "Could not serialize the remote connection.");
                }
            }
            finally
            {
                if (db != null)
                    db.Dispose();
            }
        }

        /// <summary>
        /// Checks to see if a remote server is alive or not.
        /// </summary>
        /// <param name="server">IP or name of the server.</param>
        /// <returns>TRUE if the server is alive; FALSE otherwise.</returns>
        public static bool Ping(string server)
        {
            // Starts as false, so an unreachable host, a bad host name or any exception from Send
            // all give false after being logged.
            bool status = false;
            Ping ping = null;
            try
            {
                try
                {
                    ping = new Ping();
                    var reply = ping.Send(server);
                    status = reply.Status == IPStatus.Success;
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(ex);
                }
            }
            finally
            {
                if (ping != null)
                    ping.Dispose();
            }

            return status;
        }

        /// <summary>
        /// Checks to see if we can connect to the remote server or not.
        /// </summary>
        /// <param name="server">The remote server.</param>
        /// <param name="username">The user name to connect to remote server.</param>
        /// <returns>A boolean value to indicate if we can connect or not and the exception if the connection is failed.</returns>
        public KeyValuePair<bool, string> ConnectSafe(string server, string username)
        {
            var result = new KeyValuePair<bool, string>();
            try
            {
                // Sends the machine name, the machine code and the keys of the MAC address map
                // along with the server and user; any exception is logged with the server name and
                // replaced by code 27 and a fixed help text.
                result = ServiceWrapper.ConnectSafe(server, username, MachineInfo.Name, MachineInfo.Code,
                    MachineInfo.MacAddresses.Keys.ToList());
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex, server);
                throw new BusinessException(27,
                    "Could not connect to server. Please make sure: \r\n\r\n1. Your Internet connection is consistent.\r\n2. Data service is running on server.\r\n3. Data service port is open on server.");
            }

            return result;
        }

        /// <summary>
        /// Parses an encoded remote connection.
        /// </summary>
        /// <param name="strRdc">The base64-encoded remote connection.</param>
        /// <returns>A RemoteConnection object.</returns>
        public RemoteConnection Parse(string strRdc)
        {
            RemoteConnection remoteConnection = null;
            try
            {
                // The cache refresh runs inside the same try, so its failures are also reported as
                // code 20.
                Cache.Refresh();
                // Decode turns Base64 into UTF-8 text; an empty or null input gives an empty
                // string, which is then passed to Deserialize.
                var rdc = CryptoUtility.Decode(strRdc);
                remoteConnection = Deserialize<RemoteConnection>(rdc);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(20, "Could not parse the remote connection.");
            }

            return remoteConnection;
        }

        /// <summary>
        /// Lists the remote connections.
        /// </summary>
        /// <param name="select">Type: enumeration.
        /// Usefulness: to select remote connections that are recently used or all.</param>
        public IList<RemoteConnection> List(DataSelection select)
        {
            IList<RemoteConnection> list = null;
            try
            {
                list = Read();
                if (list == null)
                    list = new List<RemoteConnection>();

                // Filtering happens only when the file held entries; if the filter throws, the
                // result becomes an empty list instead of an error.
                if (list.Count > 0)
                {
                    try
                    {
                        list = list.Where(t => Environment.UserName.Equals(t.AccessedBy)).ToList();
                    }
                    catch
                    {
                        list = new List<RemoteConnection>();
                    }
                }

                // With DataSelection.All the current user's entries come back in file order; any
                // other value is cast to a byte and used as the maximum count of most recent
                // entries.
                if (select != DataSelection.All && list.Count > 0)
                {
                    var servers = list.OrderByDescending(t => t.AccessedOn).ToList();
                    list = new List<RemoteConnection>();
                    var requested = (byte) select;
                    // If the byte value of select is 5 and the user has 3 entries, limit is 3 and
                    // all three come back newest first; with 8 entries only the 5 newest are
                    // returned. The cast of servers.Count only happens when it is below requested,
                    // so it always fits in a byte.
                    var limit = servers.Count < requested ? (byte) servers.Count : requested;
                    for (byte count = 0; count < limit; count++)
                    {
                        list.Add(servers[count]);
                    }
                }
            }
            catch (SerializationException ex)
            {
                // All three handlers report code 21, so callers cannot tell a read, parse or
                // filter failure apart; the original exception is only in the log.
                LogHelper.WriteLog(ex);
                throw new BusinessException(21, "Could not list the remote connection.");
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(21, "Could not list the remote connection.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(21, "Could not list the remote connection.");
            }

            return list;
        }

        /// <summary>
        /// Gets a remote connection by server name.
        /// </summary>
        /// <param name="server">Type: string.
        /// Usefulness: name of the server, can be a full name.</param>
        /// <returns>A RemoteConnection object.</returns>
        public RemoteConnection Get(string server)
        {
            RemoteConnection remoteConnection = null;
            try
            {
                var servers = Read();
                if (servers == null)
                    servers = new List<RemoteConnection>();

                if (servers.Count > 0)
                {
                    try
                    {
                        // Only the current user's entries are searched, so a server saved by
                        // another user on this machine is not found.
                        servers = servers.Where(t => Environment.UserName.Equals(t.AccessedBy)).ToList();
                    }
                    catch
                    {
                        servers = new List<RemoteConnection>();
                    }
                }

                // The match is an exact, case-sensitive comparison on Server; null is returned
                // when no entry matches.
                remoteConnection = servers.FirstOrDefault(t => t.Server.Equals(server));
            }
            catch (SerializationException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(22, "Could not fetch the remote connection.");
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(22, "Could not fetch the remote connection.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(22, "Could not fetch the remote connection.");
            }

            return remoteConnection;
        }

        /// <summary>
        /// Saves the remote connection.
        /// </summary>
        public void Save()
        {
            try
            {
                var servers = Read();
                if (servers == null)
                    servers = new List<RemoteConnection>();

                // Other users' connections are written back unchanged.
                var others = servers.Where(t => !Environment.UserName.Equals(t.AccessedBy)).ToList();
                // Filtering is skipped on an empty file; a throwing filter leaves the user with an
                // empty list, which is then written back together with the other users' entries.
                if (servers.Count > 0)
                {
                    try
                    {
                        servers = servers.Where(t => Environment.UserName.Equals(t.AccessedBy)).ToList();
                    }
                    catch
                    {
                        servers = new List<RemoteConnection>();
                    }
                }

                // The current user's entries are matched to this record only by Server, so the
                // other fields of an existing entry are replaced as a whole.
                var already = servers.FirstOrDefault(t => t.Server.Equals(Server));
                if (already != null)
                {
                    // Removing and then appending moves an updated entry to the end of the user's
                    // part of the file, for example a list A, B, C saving B becomes A, C, B.
                    servers.Remove(already);
                    // The record is stored with whatever AccessedBy it carries; if that is not the
                    // current user name, later List and Get calls from this user will not see it.
                    servers.Add(this);
                }
                else
                {
                    servers.Add(this);
                }

                // Other users' entries come first and the current user's follow, so each save
                // changes file order but never drops another user's data.
                Write(others.Concat(servers).ToList());
            }
            catch (SerializationException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(23, "Could not save the remote connection.");
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(23, "Could not save the remote connection.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(23, "Could not save the remote connection.");
            }
        }

        /// <summary>
        /// Removes a remote connection.
        /// </summary>
        /// <param name="remoteConnection">The remote connection to remove.</param>
        public void Remove(RemoteConnection remoteConnection)
        {
            try
            {
                var servers = Read();
                if (servers == null)
                    servers = new List<RemoteConnection>();

                // Other users' connections are written back unchanged.
                var others = servers.Where(t => !Environment.UserName.Equals(t.AccessedBy)).ToList();
                if (servers.Count > 0)
                {
                    try
                    {
                        servers = servers.Where(t => Environment.UserName.Equals(t.AccessedBy)).ToList();
                    }
                    catch
                    {
                        servers = new List<RemoteConnection>();
                    }
                }

                // The parameter is replaced by the stored instance that has the same Server, so a
                // separate object with only Server set is enough to remove an entry.
                remoteConnection = servers.FirstOrDefault(t => t.Server.Equals(remoteConnection.Server));
                if (remoteConnection != null)
                {
                    servers.Remove(remoteConnection);
                }

                // The file is rewritten even when no entry matched, which leaves the content the
                // same apart from putting other users' entries first.
                Write(others.Concat(servers).ToList());
            }
            catch (SerializationException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(24, "Could not remove the remote connection.");
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(24, "Could not remove the remote connection.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(24, "Could not remove the remote connection.");
            }
        }
    }
}
