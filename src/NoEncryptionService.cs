/*
 * Encryption service whose Encrypt and Decrypt both return the input unchanged.
 */
using Newtonsoft.Json;

public class NoEncryptionService : IEncryptionService
{
	public string Encrypt(string input)
	{
		return input;
	}

	public string Decrypt(string input)
	{
		return input;
	}
}
