using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Win.Core.Utilities
{
    public static class CryptoUtility
    {
        /// <summary>
        /// Base64 of the UTF-8 bytes, with no key. A null or empty input returns an empty string.
        /// Only the message of a failure is kept in EncryptionException.
        /// </summary>
        public static string Encode(string plainText)
        {
            string cipherText = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(plainText))
                    return cipherText;

                var buffer = Encoding.UTF8.GetBytes(plainText);
                cipherText = Convert.ToBase64String(buffer);
            }
            catch (Exception ex)
            {
                throw new EncryptionException(ex.Message);
            }
            return cipherText;
        }

        /// <summary>
        /// Reverses Encode. Input that is not valid Base64 surfaces as DecryptionException, and
        /// null or empty input returns an empty string.
        /// </summary>
        public static string Decode(string cipherText)
        {
            var plainText = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(cipherText))
                    return plainText;

                byte[] buffer = Convert.FromBase64String(cipherText);
                plainText = Encoding.UTF8.GetString(buffer);
            }
            catch (Exception ex)
            {
                throw new DecryptionException(ex.Message);
            }

            return plainText;
        }

        /// <summary>
        /// The key is hashed with MD5 and used as a Triple DES key in ECB mode with PKCS7 padding
        /// and no IV, so the same text and key always give the same output. Decrypt must keep the
        /// same hash, mode and padding. A null key throws and surfaces as EncryptionException.
        /// </summary>
        public static string Encrypt(string plainText, string key)
        {
            var cipherText = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(plainText))
                    return cipherText;

                var hashProvider = new MD5CryptoServiceProvider();
                // The 16-byte MD5 digest is taken as a two-key Triple DES key.
                var hashResult = hashProvider.ComputeHash(Encoding.UTF8.GetBytes(key));
                hashProvider.Clear();

                var encryptor = new TripleDESCryptoServiceProvider();
                encryptor.Key = hashResult;
                encryptor.Mode = CipherMode.ECB;
                encryptor.Padding = PaddingMode.PKCS7;

                var buffer = Encoding.UTF8.GetBytes(plainText);
                var encryptedObject = encryptor.CreateEncryptor();
                var encryptedResult = encryptedObject.TransformFinalBlock(buffer, 0, buffer.Length);
                encryptor.Clear();

                // Output is padded to whole 8-byte blocks. For example, 5 bytes of text give 8
                // bytes and 12 Base64 characters, and 16 bytes give 24 bytes and 32 characters.
                cipherText = Convert.ToBase64String(encryptedResult, 0, encryptedResult.Length);
            }
            catch (Exception ex)
            {
                throw new EncryptionException(ex.Message);
            }

            return cipherText;
        }

        /// <summary>
        /// A wrong key or altered input usually fails the PKCS7 padding check and surfaces as
        /// DecryptionException.
        /// </summary>
        public static string Decrypt(string cipherText, string key)
        {
            var plainText = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(cipherText))
                    return plainText;

                var hashProvider = new MD5CryptoServiceProvider();
                var hashResult = hashProvider.ComputeHash(Encoding.UTF8.GetBytes(key));
                hashProvider.Clear();

                var decryptor = new TripleDESCryptoServiceProvider();
                decryptor.Key = hashResult;
                decryptor.Mode = CipherMode.ECB;
                decryptor.Padding = PaddingMode.PKCS7;

                var buffer = Convert.FromBase64String(cipherText);
                var decryptedObject = decryptor.CreateDecryptor();
                var decryptedResult = decryptedObject.TransformFinalBlock(buffer, 0, buffer.Length);
                decryptor.Clear();

                plainText = Encoding.UTF8.GetString(decryptedResult);
            }
            catch (Exception ex)
            {
                throw new DecryptionException(ex.Message);
            }

            return plainText;
        }

        public static string Encrypt(string plainText, string passPhrase, string saltValue, string hashAlgorithm,
            int passwordIterations, string initVector, int keySize)
        {
            // keySize is in bits and must be 128, 192 or 256; a value of 256 takes 32 bytes from
            // PasswordDeriveBytes. initVector must yield 16 bytes, the default Rijndael block
            // size, or creating the encryptor fails. With the default PKCS7 padding, 20 bytes of
            // text give 32 bytes and 44 Base64 characters.
            var cipherText = string.Empty;
            try
            {
                // Whitespace-only text returns an empty string, so it does not survive a round
                // trip, whereas the key-only Encrypt does encrypt it.
                if (WinUtility.IsNullOrWhiteSpace(plainText))
                    return cipherText;

                // Convert strings into byte arrays.
                // Let us assume that strings only contain ASCII codes.
                // If strings include Unicode characters, use Unicode, UTF7, or UTF8 
                // encoding.
                var initVectorBytes = Encoding.ASCII.GetBytes(initVector);
                // ASCII encoding turns each non-ASCII character into '?', so salts or IVs that
                // differ only in such characters produce the same bytes.
                var saltValueBytes = Encoding.ASCII.GetBytes(saltValue);

                // Convert our plaintext into a byte array.
                // Let us assume that plaintext contains UTF8-encoded characters.
                var plainTextBytes = Encoding.UTF8.GetBytes(plainText);

                // First, we must create a password, from which the key will be derived.
                // This password will be generated from the specified passphrase and 
                // salt value. The password will be created using the specified hash 
                // algorithm. Password creation can be done in several iterations.
                var password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);

                // Use the password to generate pseudo-random bytes for the encryption
                // key. Specify the size of the key in bytes (instead of bits).
                var keyBytes = password.GetBytes(keySize/8);

                // Create uninitialized Rijndael encryption object.
                var symmetricKey = new RijndaelManaged();

                // It is reasonable to set encryption mode to Cipher Block Chaining
                // (CBC). Use default options for other symmetric key parameters.
                symmetricKey.Mode = CipherMode.CBC;

                // Generate encryptor from the existing key bytes and initialization 
                // vector. Key size will be defined based on the number of the key 
                // bytes.
                var encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);

                // Define memory stream which will be used to hold encrypted data.
                using (var memoryStream = new MemoryStream())
                {
                    // Define cryptographic stream (always use Write mode for encryption).
                    using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        // Start encrypting.
                        cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);

                        // Finish encrypting.
                        cryptoStream.FlushFinalBlock();

                        // Convert our encrypted data from a memory stream into a byte array.
                        var cipherTextBytes = memoryStream.ToArray();

                        // Convert encrypted data into a base64-encoded string.
                        cipherText = Convert.ToBase64String(cipherTextBytes);
                    }
                }
            }
            catch (Exception ex)
            {
                // The original exception is not attached; only its message is kept.
                throw new EncryptionException(ex.Message);
            }

            return cipherText;
        }

        public static string Decrypt(string cipherText, string passPhrase, string saltValue, string hashAlgorithm,
            int passwordIterations, string initVector, int keySize)
        {
            var plainText = string.Empty;
            try
            {
                // Whitespace-only input returns an empty string without decrypting.
                if (WinUtility.IsNullOrWhiteSpace(cipherText))
                    return plainText;

                // Convert strings into byte arrays.
                // Let us assume that strings only contain ASCII codes.
                // If strings include Unicode characters, use Unicode, UTF7, or UTF8 
                // encoding.
                var initVectorBytes = Encoding.ASCII.GetBytes(initVector);
                // Every parameter must match the ones given to Encrypt, or decryption fails or
                // yields different text.
                var saltValueBytes = Encoding.ASCII.GetBytes(saltValue);

                // Convert our ciphertext into a byte array.
                var cipherTextBytes = Convert.FromBase64String(cipherText);

                // First, we must create a password, from which the key will be 
                // derived. This password will be generated from the specified 
                // passphrase and salt value. The password will be created using
                // the specified hash algorithm. Password creation can be done in
                // several iterations.
                var password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);

                // Use the password to generate pseudo-random bytes for the encryption
                // key. Specify the size of the key in bytes (instead of bits).
                var keyBytes = password.GetBytes(keySize/8);

                // Create uninitialized Rijndael encryption object.
                var symmetricKey = new RijndaelManaged();

                // It is reasonable to set encryption mode to Cipher Block Chaining
                // (CBC). Use default options for other symmetric key parameters.
                symmetricKey.Mode = CipherMode.CBC;

                // Generate decryptor from the existing key bytes and initialization 
                // vector. Key size will be defined based on the number of the key 
                // bytes.
                var decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);

                // Define memory stream which will be used to hold encrypted data.
                using (var memoryStream = new MemoryStream(cipherTextBytes))
                {
                    // Define cryptographic stream (always use Read mode for decryption).
                    using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                    {
                        // Since at this point we don't know what the size of decrypted data
                        // will be, allocate the buffer long enough to hold ciphertext;
                        // plaintext is never longer than ciphertext.
                        var plainTextBytes = new byte[cipherTextBytes.Length];

                        // Start decrypting.
                        var decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);

                        // Convert decrypted data into a string. 
                        // Let us assume that the original plaintext string was UTF8-encoded.
                        plainText = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new DecryptionException(ex.Message);
            }

            return plainText;
        }
    }
}
