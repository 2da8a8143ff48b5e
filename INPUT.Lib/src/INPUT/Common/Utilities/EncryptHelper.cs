/*
 * Turns strings into Base64 ciphertext and back with a Rijndael cipher in CBC mode, using one
 * PBKDF2-derived key and one fixed IV for every call. The algorithm object is created lazily and
 * shared. Each thread caches its own encryptor and decryptor, which it builds on first use and
 * keeps only if the transform reports it can be reused. Decrypt reverses Encrypt by
 * Base64-decoding, decrypting, then UTF-8-decoding.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace INPUT.Common.Utilities
{
    public static class EncryptHelper
    {
        private const int KeySize = 256;
        private const string PassPhrase = "YOUR_PASSPHRASE_PLACEHOLDER";
        private static readonly byte[] SaltBytes = Encoding.UTF8.GetBytes("YOUR_SALT_PLACEHOLDER");
        private static readonly byte[] IvBytes = Encoding.ASCII.GetBytes("YOUR_IV_16_CHARS");
        /// <summary>
        /// Produces 32 bytes (256 / 8) from 1000 PBKDF2-SHA1 iterations, computed once when the
        /// type initializes.
        /// </summary>
        private static readonly byte[] KeyBytes = Rfc2898DeriveBytes.Pbkdf2(PassPhrase, SaltBytes, 1000, HashAlgorithmName.SHA1, KeySize / 8);

        private static readonly Lazy<SymmetricAlgorithm> _Algorithm = new Lazy<SymmetricAlgorithm>(() =>
        {
            Rijndael r = Rijndael.Create();
            r.Mode = CipherMode.CBC;
            return r;
        });

        private static readonly ThreadLocal<ICryptoTransform> _Encryptors = new ThreadLocal<ICryptoTransform>();
        private static readonly ThreadLocal<ICryptoTransform> _Decryptors = new ThreadLocal<ICryptoTransform>();

        private static SymmetricAlgorithm SymmetricKey => _Algorithm.Value;

        public static string Encrypt(string plainText)
        {
            // Reuses this thread's cached transform when one exists, so transforms are never
            // shared across threads.
            var encryptor = _Encryptors.Value ?? SymmetricKey.CreateEncryptor(KeyBytes, IvBytes);
            try
            {
                using MemoryStream m = new MemoryStream();
                using (CryptoStream c = new CryptoStream(m, encryptor, CryptoStreamMode.Write))
                using (StreamWriter w = new StreamWriter(c, new UTF8Encoding(false)))
                {
                    w.Write(plainText);
                    w.Flush();
                    // Writes the final padded block so the memory stream holds the complete
                    // ciphertext before it is copied out.
                    c.FlushFinalBlock();
                    return Convert.ToBase64String(m.ToArray());
                }
            }
            finally
            {
                // A non-reusable transform is disposed rather than cached, so the next call on
                // this thread builds a fresh one.
                if (encryptor.CanReuseTransform)
                {
                    _Encryptors.Value = encryptor;
                }
                else
                {
                    _Encryptors.Value = null;
                    encryptor.Dispose();
                }
            }
        }

        public static string Decrypt(string cipherText)
        {
            var decryptor = _Decryptors.Value ?? SymmetricKey.CreateDecryptor(KeyBytes, IvBytes);
            try
            {
                using MemoryStream m = new MemoryStream(Convert.FromBase64String(cipherText));
                using (CryptoStream c = new CryptoStream(m, decryptor, CryptoStreamMode.Read))
                using (StreamReader r = new StreamReader(c, Encoding.UTF8))
                {
                    return r.ReadToEnd();
                }
            }
            finally
            {
                if (decryptor.CanReuseTransform)
                {
                    _Decryptors.Value = decryptor;
                }
                else
                {
                    _Decryptors.Value = null;
                    decryptor.Dispose();
                }
            }
        }
    }
}
