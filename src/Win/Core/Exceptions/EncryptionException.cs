using System;

namespace Zalviria.Win.Core.Exceptions
{
    /// <summary>
    /// Thrown when CryptoUtility cannot encode or encrypt a text.
    /// </summary>
    public class EncryptionException : Exception
    {
        public EncryptionException(string message)
            : base(message)
        {
        }
    }
}
