/// <summary>
/// What the save's encryption offers; DESEncryption implements it.
/// </summary>
public interface IEncryption
{
	string Encrypt(string plainText, string password);

	bool TryDecrypt(string cipherText, string password, out string plainText);
}
