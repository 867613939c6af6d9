/*
 * Appends timestamped error, warning and information entries to a trace file beside the
 * executable, and writes to the Windows event log instead when the file write fails. The public
 * WriteLog overloads either pass text straight through, or turn an exception and its first inner
 * exception into text while masking a given substring. WriteMessage drops blank text and wraps the
 * rest in LogTemplate. ValidateLogFile then archives the previous day's Trace.log or creates the
 * folder, and only after that does WriteFileLog append the entry.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Zalviria.Logging
{
    public static class LogHelper
    {
        #region Private Static Properties.

        /// <summary>
        /// The executable's file name without its extension, e.g. a path ending in Client.exe gives
        /// Client. It names both the log subfolder and the event source.
        /// </summary>
        private static string ApplicationName
        {
            get
            {
                return Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            }
        }

        private static string ApplicationTitle
        {
            get { return "Zalviria RDP Client"; }
        }

        private static string EventViewerGroup
        {
            get { return "Application"; }
        }

        private static string EventViewerSource
        {
            get { return ApplicationName; }
        }

        private static string LogTemplate
        {
            // The slots are {0} long time, {1} long date, {2} the LogType name and {3} the
            // message, followed by a separator line. Every entry uses this template, rotation
            // warnings included.
            get { return "TimeStamp: {0}, {1} \r\nType: {2} \r\n{3} \r\n\r\n====================================================\r\n"; }
        }

        private static string LogFile
        {
            // Resolves to <startup folder>\<ApplicationName>\Log\Trace.log. ValidateLogDir creates
            // the Log folder when it is needed.
            get { return Application.StartupPath + "\\" + ApplicationName + "\\Log\\Trace.log"; }
        }

        #endregion

        #region Public Static Methods.

        public static void WriteLog(string message, LogType type)
        {
            WriteMessage(message, type);
        }

        public static void WriteLog(Exception exception)
        {
            // An empty exclude means nothing is masked.
            LogHelper.WriteLog(exception, string.Empty);
        }

        public static void WriteLog(Exception exception, string exclude)
        {
            // A null exception writes nothing.
            if (null == exception) return;

            string message = PrepareMessage(exception);

            if (null != exception.InnerException)
            {
                string innerMessage = PrepareMessage(exception.InnerException);

                // Only one level of inner exception is included, and deeper InnerException chains
                // are not walked. Three line breaks and an Inner Exception: heading go before the
                // inner text.
                message = string.Format("{0}{1}{1}{1}Inner Exception:{2}{3}", message, Environment.NewLine, Environment.NewLine, innerMessage);
            }

            // Masking runs after the inner text has been appended, so the excluded value is hidden
            // in both parts. A whitespace-only exclude is ignored.
            if (!string.IsNullOrEmpty(exclude) && !string.IsNullOrEmpty(exclude.Trim()))
            {
                message = message.Replace(exclude, "XXXXXXXXXXXXXXX");
            }

            LogHelper.WriteMessage(message, LogType.Error);
        }

        #endregion

        #region Private Static Methods.

        private static string PrepareMessage(Exception exception)
        {
            // Yields a leading line break, the full type name, a colon and the message, then the
            // stack trace on its own line when there is one, e.g. System.IO.IOException: Disk
            // full.
            string message = Environment.NewLine +
                   exception.GetType().ToString() + ": " +
                     (string.IsNullOrEmpty(exception.Message) ? string.Empty : exception.Message) +
                    (string.IsNullOrEmpty(exception.StackTrace) ? string.Empty : Environment.NewLine + exception.StackTrace);

            return message;
        }

        private static void WriteMessage(string message, LogType type)
        {
            // Null, empty or whitespace-only messages are discarded before any file work.
            if (null == message || string.IsNullOrEmpty(message.Trim())) return;

            // Nothing is logged unless the executable's file name begins with ApplicationTitle;
            // with any other name the method returns silently.
            if (!ApplicationName.StartsWith(ApplicationTitle)) return;

            // All three branches apply the same template, so the type only appears as the text of
            // the Type field.
            switch (type)
            {
                case LogType.Error:
                    message = string.Format(LogTemplate, DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString(), type, message);
                    break;
                case LogType.Warning:
                    message = string.Format(LogTemplate, DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString(), type, message);
                    break;
                default:
                    message = string.Format(LogTemplate, DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString(), type, message);
                    break;
            }

            // Rotation runs before the append; otherwise the first message of a new day would land
            // in the previous day's file before that file is archived.
            LogHelper.ValidateLogFile(LogHelper.LogFile);

            LogHelper.WriteFileLog(message, type);
        }

        private static void WriteFileLog(string message, LogType type)
        {
            try
            {
                // AppendText creates Trace.log if it is missing, but the folder must already
                // exist, which ValidateLogFile ensures.
                using (StreamWriter sw = File.AppendText(LogFile))
                {
                    sw.WriteLine(message);
                    sw.Flush();
                    sw.Close();
                }
            }
            catch (Exception)
            {
                // If the file write fails for any reason, such as a locked or unwritable file, the
                // same formatted entry goes to the event log. Errors raised by the event log
                // itself are not caught here.
                WriteEventLog(message, type);
            }
        }

        private static void WriteEventLog(string message, LogType type)
        {
            string eventViewerGroup = EventViewerGroup;
            string eventViewerSource = EventViewerSource;

            // On first use the source is registered under the Application log, named after the
            // executable.
            if (!EventLog.SourceExists(eventViewerSource))
                EventLog.CreateEventSource(eventViewerSource, eventViewerGroup);

            // Error and Warning map to the matching entry types; any other value, Information
            // included, becomes an Information entry.
            switch (type)
            {
                case LogType.Error:
                    EventLog.WriteEntry(eventViewerSource, message, EventLogEntryType.Error);
                    break;
                case LogType.Warning:
                    EventLog.WriteEntry(eventViewerSource, message, EventLogEntryType.Warning);
                    break;
                default:
                    EventLog.WriteEntry(eventViewerSource, message, EventLogEntryType.Information);
                    break;
            }
        }

        private static void ValidateLogFile(string logFile)
        {
            if (File.Exists(logFile))
            {
                // Only the date part is compared, so a file written at any time today stays in
                // place.
                DateTime lastWriteDate = File.GetLastWriteTime(logFile).Date;

                if (lastWriteDate.Equals(DateTime.Today)) return;

                // The archive name is built by inserting the last-write date before the extension,
                // e.g. Trace.log becomes Trace <yyyy-MM-dd>.log.
                string file = string.Format("{0} {1}{2}", Path.Combine(Path.GetDirectoryName(logFile),
                Path.GetFileNameWithoutExtension(logFile)), lastWriteDate.ToString("yyyy-MM-dd"), Path.GetExtension(logFile));

                if (File.Exists(file))
                {
                    // This is a second name with a (1) suffix; there is no (2), so each date has
                    // at most two archives.
                    string file1 = string.Format("{0} {1} (1){2}", Path.Combine(Path.GetDirectoryName(logFile),
                    Path.GetFileNameWithoutExtension(logFile)), lastWriteDate.ToString("yyyy-MM-dd"), Path.GetExtension(logFile));

                    // When both archives are there, Trace.log is kept and dated today instead.
                    if (File.Exists(file1))
                    {
                        File.SetLastWriteTime(logFile, DateTime.Now);
                        return;
                    }

                    // The existing archive moves to the (1) name so that Trace.log can take the
                    // plain dated name.
                    File.Move(file, file1);

                    string message = string.Format("A file with the name \"{0}\" was already there in the system.\r\n                        " +
                        "{1}To keep things in order, it was renamed to {2}.\r\n                        " +
                        "{1}It could be due to wrong Date and Time settings in the past.", Path.GetFileName(file), Environment.NewLine, file1);

                    message = string.Format(LogTemplate, DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString(), LogType.Warning, message);

                    // The warning is appended to Trace.log while it still has its old name, so it
                    // ends up inside the archive created next. lastWriteDate was read earlier, so
                    // this append's new write time does not change the target name.
                    LogHelper.WriteFileLog(message, LogType.Warning);
                }

                // Reached either when no archive for that date existed or after the existing one
                // has been shifted to (1).
                File.Move(logFile, file);
            }
            else
            {
                // With no Trace.log yet, only the folder is ensured; the later append creates the
                // file.
                LogHelper.ValidateLogDir(LogHelper.LogFile);
            }
        }

        private static void ValidateLogDir(string logFile)
        {
            string directory = Path.GetDirectoryName(logFile);

            if (!Directory.Exists(directory))
                Directory.CreateDirectory(directory);
        }

        #endregion
    }
}
