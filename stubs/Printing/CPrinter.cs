// Stand-in for the DOS text printing library (namespace DosPrintingNet), which no package
// registry serves and whose printers are devices. See Spool.cs for where jobs go.
using System.IO;
using PdfPrintingNet;

namespace DosPrintingNet
{
    public class CPrinter
    {
        public string DocName { get; set; }

        /// <summary>
        /// Spools the text as "DocName.txt" on printer.
        /// </summary>
        public void PrintData(string data, string printer)
        {
            File.WriteAllText(Spool.Job(printer, DocName + ".txt"), data);
        }
    }
}
