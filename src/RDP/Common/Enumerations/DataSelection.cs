/*
 * How many recent records to take; each value equals its count, and All is 0.
 */
namespace Zalviria.RDP.Common.Enumerations
{
    public enum DataSelection : byte
    {
        All = 0,
        Recent5 = 5,
        Recent10 = 10,
        Recent25 = 25,
        Recent50 = 50
    }
}
