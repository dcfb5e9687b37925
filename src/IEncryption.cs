/// <summary>
/// Provides the ability to encrypt and decrypt from plain text to cyphertext and back.
/// </summary>
public interface IEncryption
{
    /// <summary>
    /// Encrypts the specified plainText.
    /// </summary>
    /// <returns>The encrypted string</returns>
    string Encrypt(string plainText, string password);

    /// <summary>
    /// Decrypts the specified cipherText into a plaintext string.
    /// </summary>
    /// <returns>The decrypted text</returns>
    /// <param name="cipherText">The encrypted text</param>
    /// <param name="password">The password that was used for encryption</param>
    /// <param name="plainText">An out variable for returning the decrypted text</param>
    bool TryDecrypt(string cipherText, string password, out string plainText);
}
