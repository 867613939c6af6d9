using System;

namespace Zalviria.Win.Core.Exceptions
{
    /// <summary>
    /// Thrown when CryptoUtility cannot decode or decrypt a text.
    /// </summary>
    public class DecryptionException : Exception
    {
        public DecryptionException(string message)
            : base(message)
        {
        }
    }
}
