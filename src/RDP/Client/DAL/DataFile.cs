using System;
using System.IO;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.RDP.Client.DAL
{
    /// <summary>
    /// A text file that holds the stored data. The file stays open from the first Read or Write
    /// until Dispose.
    /// </summary>
    public class DataFile : IDisposable
    {
        private string file;
        private FileStream stream;

        public DataFile(string file)
        {
            this.file = file;
        }

        /// <summary>
        /// Returns an empty text when the file is not there.
        /// </summary>
        public string Read()
        {
            try
            {
                if (!File.Exists(file)) return string.Empty;

                var reader = new StreamReader(Open(FileMode.Open));
                return reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                throw new DatabaseException(28, "Could not read the data file. " + ex.Message);
            }
        }

        /// <summary>
        /// Replaces the file's text, creating its folder when it is missing.
        /// </summary>
        public void Write(string text)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));

                var writer = new StreamWriter(Open(FileMode.Create));
                writer.Write(text);
                writer.Flush();
            }
            catch (Exception ex)
            {
                throw new DatabaseException(29, "Could not write the data file. " + ex.Message);
            }
        }

        public void Dispose()
        {
            if (null != stream)
            {
                stream.Close();
                stream = null;
            }
        }

        private FileStream Open(FileMode mode)
        {
            Dispose();

            stream = new FileStream(file, mode);
            return stream;
        }
    }
}
