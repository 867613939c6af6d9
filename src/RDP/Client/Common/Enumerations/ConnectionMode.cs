/*
 * Ways to start a connection: typed credentials, a security file or a client file.
 */
namespace Zalviria.RDP.Client.Common.Enumerations
{
    public enum ConnectionMode : byte
    {
        ConnectUsingCredentials = 0,
        ConnectUsingSecurityFile = 1,
        ConnectUsingClientFile = 2
    }
}
