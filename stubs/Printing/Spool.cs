// Stand-in: part of the replacement for the PDF and DOS printing libraries (see PdfPrint.cs and
// CPrinter.cs). Printers are devices, so each job is written to a spool folder instead.
using System;
using System.IO;

namespace PdfPrintingNet
{
    /// <summary>
    /// The spool: one folder a printer under the folder that the PRINT_SPOOL environment variable
    /// names (else the temporary folder's PrintSpool). An empty printer name is the default
    /// printer, spooled under "Default".
    /// </summary>
    internal static class Spool
    {
        public static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("PRINT_SPOOL");
                if (string.IsNullOrEmpty(folder)) folder = Path.Combine(Path.GetTempPath(), "PrintSpool");

                return folder;
            }
        }

        /// <summary>
        /// The path of a new job named name on printer, its folder created.
        /// </summary>
        public static string Job(string printer, string name)
        {
            string folder = Path.Combine(Folder, string.IsNullOrEmpty(printer) ? "Default" : printer);
            Directory.CreateDirectory(folder);

            return Path.Combine(folder, string.Format("{0:yyyyMMddHHmmssfff} {1}", DateTime.Now, name));
        }
    }
}
