using System;

namespace Zalviria.Win.Core.Exceptions
{
    /// <summary>
    /// Thrown when data cannot be turned into or read back from its stored form.
    /// </summary>
    public class SerializationException : Exception
    {
        private int code;

        public SerializationException(int code, string message)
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
