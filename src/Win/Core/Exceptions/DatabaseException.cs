using System;

namespace Zalviria.Win.Core.Exceptions
{
    /// <summary>
    /// Thrown when the data file cannot be read or written.
    /// </summary>
    public class DatabaseException : Exception
    {
        private int code;

        public DatabaseException(int code, string message)
            : base(message)
        {
            this.code = code;
        }

        public int Code
        {
            get { return code; }
        }
    }
}
