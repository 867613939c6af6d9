// Stand-in for the commercial PDF printing library (namespace PdfPrintingNet), which no package
// registry serves and whose printers are devices. It checks no licence, so every key counts as
// unlicensed and every job is spooled as a trial print. See Spool.cs for where jobs go.
using System.IO;

namespace PdfPrintingNet
{
    public class PdfPrint
    {
        public PdfPrint(string licenseName, string licenseKey)
        {
            // No licence can be checked here: the key is ignored and every job is a trial print.
        }

        /// <summary>
        /// Empty or unset is the default printer.
        /// </summary>
        public string PrinterName { get; set; }

        /// <summary>
        /// Spools the PDF as "TRIAL Print name.pdf". The password is not checked.
        /// </summary>
        public void Print(string file, string password)
        {
            Spool(file, "Print");
        }

        /// <summary>
        /// Spools the PDF as "TRIAL PrintWithAdobe name.pdf".
        /// </summary>
        public void PrintWithAdobe(string file)
        {
            Spool(file, "PrintWithAdobe");
        }

        private void Spool(string file, string method)
        {
            File.Copy(file, PdfPrintingNet.Spool.Job(PrinterName, "TRIAL " + method + " " + Path.GetFileName(file)));
        }
    }
}
