/*
 * Bit values that can be combined with OR, e.g. DisableWallpaper | DisableThemes = 9.
 * EnableEverything is 0, with no bits set.
 */
namespace Zalviria.RDP.Client.Common.Enumerations
{
    public enum RdpPerformance : int
    {
        EnableEverything = 0,
        DisableWallpaper = 1,
        DisableFullWindowDrag = 2,
        DisableAnimation = 4,
        DisableThemes = 8,
        DisableCursorShadow = 32,
        DisableCursorBlinking = 64,
        EnableFontSmoothing = 128,
        EnableDesktopComposition = 256
    }
}
