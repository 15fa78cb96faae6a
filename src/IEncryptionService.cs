/// <summary>
/// Encrypts and decrypts strings, taking and returning one string per call.
/// </summary>
public interface IEncryptionService
{
    string Encrypt(string input);

    string Decrypt(string input);
}
