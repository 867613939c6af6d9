/*
 * When printed documents are removed: on disconnect, or only by hand.
 */
namespace Zalviria.RDP.Client.Common.Enumerations
{
    public enum PrintDeletion : byte
    {
        OnDisconnect = 0,
        Manual = 1
    }
}
