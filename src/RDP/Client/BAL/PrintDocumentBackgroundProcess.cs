/*
 * Prints a downloaded document on a background worker that exists as one shared instance. Execute
 * starts the worker only when it is idle. OnDoWork takes the InputArgs stored as the base
 * Argument: PDF files go to PdfPrint, and any other file is read whole as text and sent to
 * CPrinter. The printer comes from InputArgs.Printer, or the default when that is empty, and
 * Cache.PrintWithAdobe chooses which PDF print call is used. Print failures are logged through
 * LogHelper rather than thrown.
 */
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.IO;
using Zalviria.Logging;
using DosPrintingNet;
using PdfPrintingNet;
using Zalviria.RDP.Client.Common.Caching;

namespace Zalviria.RDP.Client.BAL
{
    public class PrintDocumentBackgroundProcess : Zalviria.Win.Core.Workers.BackgroundProcess
    {
        #region Fields

        private const string TERMINAL_WORKS_LICENSE_NAME = "Sample Company";

        private const string TERMINAL_WORKS_LICENSE_KEY = "YOUR_LICENSE_KEY";

        /// <summary>
        /// Instance creates this on first access and reuses it for every later request.
        /// </summary>
        private static PrintDocumentBackgroundProcess printDocumentBackgroundProcess;

        #endregion

        #region Constructor

        private PrintDocumentBackgroundProcess()
            : base()
        {

        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The constructor is private, so this property is the only way to obtain the worker.
        /// </summary>
        public static PrintDocumentBackgroundProcess Instance
        {
            get
            {
                if (null == printDocumentBackgroundProcess)
                    printDocumentBackgroundProcess = new PrintDocumentBackgroundProcess();

                return printDocumentBackgroundProcess;
            }
        }

        #endregion

        #region Public Members

        public override void Execute()
        {
            // A call made while a print is still running is ignored; the request is not queued.
            if (!this.IsBusy)
            {
                this.RunWorkerAsync();
            }
        }

        public override void Cancel()
        {
            // Cancellation is only requested; PrintDocument does not check for it, so a print
            // already under way runs to completion.
            if (this.IsBusy)
            {
                this.CancelAsync();
            }
        }

        #endregion

        #region Protected Members

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            this.WorkerReportsProgress = false;

            // With no Argument set, nothing is printed, but the base handler still runs.
            if (null != base.Argument)
            {
                PrintDocument((InputArgs)base.Argument);
            }

            base.OnDoWork(e);
        }

        #endregion

        #region Private Members

        private void PrintDocument(InputArgs args)
        {
            try
            {
                // The extension is matched case-insensitively, so Report.PDF also takes the PDF
                // path.
                if (args.File.EndsWith(".pdf", StringComparison.InvariantCultureIgnoreCase))
                {
                    PrintDocumentOnWindowPrinter(args);
                }
                else
                {
                    PrintDocumentOnDosPrinter(args);
                }
            }
            catch (Exception exception)
            {
                // Exceptions are logged and swallowed, so the worker completes normally even when
                // printing fails.
                LogHelper.WriteLog(exception);
            }
        }

        private void PrintDocumentOnWindowPrinter(InputArgs args)
        {
            var pdfPrint = new PdfPrint(TERMINAL_WORKS_LICENSE_NAME, TERMINAL_WORKS_LICENSE_KEY);
            // With no printer named, PrinterName is left unset and the PdfPrint default applies.
            // Apart from that, both branches make the same print call.
            if (!string.IsNullOrEmpty(args.Printer))
            {
                pdfPrint.PrinterName = args.Printer;
               if(Cache.PrintWithAdobe) 
                   pdfPrint.PrintWithAdobe(args.File);
               else
                   pdfPrint.Print(args.File, "");
            }
            else
            {
                if (Cache.PrintWithAdobe)
                    pdfPrint.PrintWithAdobe(args.File);
                else
                    pdfPrint.Print(args.File, "");
                
            }
        }

        private void PrintDocumentOnDosPrinter(InputArgs args)
        {
            string printer = string.Empty;

            // An empty printer name falls back to the name from a new PrinterSettings, which is
            // the system default printer.
            if (!string.IsNullOrEmpty(args.Printer))
            {
                printer = args.Printer;
            }
            else
            {
                var printerSetting = new PrinterSettings();
                printer = printerSetting.PrinterName;
            }


            CPrinter cPrinter = null;
            StreamReader reader = null;

            try
            {
                cPrinter = new CPrinter();

                // The document name is the file name without its folder or extension, e.g.
                // C:\Print\Invoice.txt gives Invoice.
                cPrinter.DocName = Path.GetFileNameWithoutExtension(args.File);


                reader = new StreamReader(args.File); // File is opened

                // The whole file is read into one string before it is passed to the printer.
                cPrinter.PrintData(reader.ReadToEnd(), printer);
            }
            finally
            {
                // The reader is closed even when PrintData throws, and the exception still reaches
                // PrintDocument, which logs it.
                if (null != reader)
                {
                    reader.Close(); // File closed
                    reader.Dispose();
                }

                if (null != cPrinter)
                {
                    cPrinter = null;
                }
            }
        }

        #endregion

        /// <summary>
        /// A request for one print: the local file path and an optional printer name.
        /// </summary>
        public class InputArgs
        {
            public string File { get; set; }
            public string Printer { get; set; }
        }
        
    }
}
