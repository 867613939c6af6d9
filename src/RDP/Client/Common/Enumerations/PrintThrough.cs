/*
 * Where a print goes: the default printer, a named printer, or a print dialog.
 */
namespace Zalviria.RDP.Client.Common.Enumerations
{
    public enum PrintThrough : byte
    {
        DefaultPrinter = 0,
        SpecificPrinter = 1,
        PrintDialogBox = 2
    }
}
