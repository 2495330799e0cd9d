/*
 * Encrypts and decrypts strings with AES, turning a password into the key and IV through PBKDF2
 * with a fixed salt and 1000 iterations, and carrying the ciphertext as Base64. Both methods
 * derive key material the same way and in the same order, so text from EncryptString comes back
 * only through DecryptString with the same password.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BELDATIX.Commons
{
    public class CryptoHelper
    {
        /// <summary>
        /// Salt used by both methods; changing it makes all earlier ciphertext undecryptable.
        /// </summary>
        static private readonly byte[] salt = Encoding.UTF8.GetBytes("KxpMWhDqO-/Z");

        // Encrypt a string
        public static string EncryptString(string plainText, string password)
        {
            using (Aes aesAlg = Aes.Create())
            {
                Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(password, salt, 1000);
                // The first 32 derived bytes give a 256-bit key and the next 16 give the IV, so
                // both methods must read them in this order to get matching bytes.
                aesAlg.Key = deriveBytes.GetBytes(32);
                aesAlg.IV = deriveBytes.GetBytes(16);

                using (ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV))
                {
                    using (MemoryStream msEncrypt = new MemoryStream())
                    {
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                            {
                                swEncrypt.Write(plainText);
                            }
                        }
                        // Read only after the CryptoStream is disposed, because disposing writes
                        // the final padded block; an empty plain text still yields one 16-byte
                        // block, which is 24 Base64 characters.
                        return Convert.ToBase64String(msEncrypt.ToArray());
                    }
                }
            }
        }

        // Decrypt a string
        public static string DecryptString(string cipherText, string password)
        {
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            using (Aes aesAlg = Aes.Create())
            {
                Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(password, salt, 1000);
                aesAlg.Key = deriveBytes.GetBytes(32);
                aesAlg.IV = deriveBytes.GetBytes(16);

                using (ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV))
                {
                    using (MemoryStream msDecrypt = new MemoryStream(cipherBytes))
                    {
                        using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                            {
                                // A wrong password usually fails at padding removal with a
                                // CryptographicException rather than returning garbled text.
                                return srDecrypt.ReadToEnd();
                            }
                        }
                    }
                }
            }
        }
    }
}
