using System;

namespace Zalviria.Win.Core.Exceptions
{
    /// <summary>
    /// Thrown by the business layer, with a code per failed operation.
    /// </summary>
    public class BusinessException : Exception
    {
        private int code;

        public BusinessException(int code, string message)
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
