/*
 * Encrypts a string with DES under a key derived from a password, and decrypts it again. Encrypt
 * makes a random 8-byte IV and uses it both as the IV and as the PBKDF2 salt. It returns Base64 of
 * the IV followed by the ciphertext. TryDecrypt reads that layout back and derives the same key
 * from the same salt, so one password gives the right key for every message.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
public class DESEncryption : IEncryption
{
    /// <summary>
    /// PBKDF2 iteration count. Encrypt and TryDecrypt must use the same value, or TryDecrypt
    /// derives a different key and cannot read earlier output.
    /// </summary>
    private const int Iterations = 1000;

    public string Encrypt(string plainText, string password)
    {
        if (plainText == null) throw new ArgumentNullException("plainText");
        if (string.IsNullOrEmpty(password)) throw new ArgumentNullException("password");

        DESCryptoServiceProvider csp = new DESCryptoServiceProvider();
        csp.GenerateIV();

        Rfc2898DeriveBytes rfc = new Rfc2898DeriveBytes(password, csp.IV, Iterations);
        // DES takes an 8-byte key, so exactly 8 bytes are drawn from the derivation.
        byte[] deriveKey = rfc.GetBytes(8);

        using (var ms = new MemoryStream())
        {
            using (var cs = new CryptoStream(ms, csp.CreateEncryptor(deriveKey, csp.IV), CryptoStreamMode.Write))
            {
                // The IV is written to the memory stream directly, before any data passes through
                // the CryptoStream, so it sits in the first 8 bytes of the output in plain form.
                ms.Write(csp.IV, 0, csp.IV.Length);

                byte[] plain = Encoding.UTF8.GetBytes(plainText);

                cs.Write(plain, 0, plain.Length);
                // Flushing the final block writes the padded last block to the memory stream
                // before it is copied out.
                cs.FlushFinalBlock();

                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }

    public bool TryDecrypt(string cipherText, string password, out string plainText)
    {
        // Empty or null input is refused without throwing: the method returns false and sets
        // plainText to an empty string.
        if (string.IsNullOrEmpty(cipherText) || string.IsNullOrEmpty(password))
        {
            plainText = string.Empty;
            return false;
        }

        try
        {
            byte[] cipher = Convert.FromBase64String(cipherText);

            using (var ms = new MemoryStream(cipher))
            {
                DESCryptoServiceProvider csp = new DESCryptoServiceProvider();
                
                byte[] iv = new byte[8];
                // These are the first 8 bytes that Encrypt wrote. The same stream position is then
                // used for the ciphertext that follows.
                ms.Read(iv, 0, iv.Length);

                Rfc2898DeriveBytes rfc = new Rfc2898DeriveBytes(password, iv, Iterations);
                byte[] deriveKey = rfc.GetBytes(8);

                using (var cs = new CryptoStream(ms, csp.CreateDecryptor(deriveKey, iv), CryptoStreamMode.Read))
                {
                    using (var sr = new StreamReader(cs))
                    {
                        plainText = sr.ReadToEnd();
                        return true;
                    }
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);

            plainText = string.Empty;
            return false;
        }
    }

}
