/*
 * Keys for cached client settings, numbered in separate ranges: 0–4 connection and exit, 10–14
 * printing, 21–23 downloads.
 */
namespace Zalviria.RDP.Client.Common.Enumerations
{
    public enum CacheItem : byte
    {
        RememberConnectionInfo = 0,
        RememberPassword = 1,
        DisplayServerName = 2,
        ExitWithoutConfirmation = 3,
        ExitWithoutLogoff = 4,
        PrintMode = 10,
        PrinterThrough = 11,
        PrinterName = 12,
        PrintDeletion = 13,
        PrintWithAdobe = 14,
        DownloadLocation = 21,
        OpenFileAfterDownload = 22,
        ConfirmBeforeOpeningTheDownload = 23
    }
}
