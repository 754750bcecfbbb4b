/*
 * Encrypts and decrypts strings with DES under a password. A random IV is generated for each
 * message, and the key comes from Rfc2898DeriveBytes (PBKDF2, 1000 iterations) with that IV as the
 * salt. Encrypt returns Base64 of the IV followed by the ciphertext, and TryDecrypt reads that
 * same layout back. Failures come back as false rather than as exceptions.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;

public class DESEncryption : IEncryption
{
	private const int Iterations = 1000;

	public string Encrypt(string plainText, string password)
	{
		if (plainText == null)
		{
			throw new System.ArgumentNullException("plainText");
		}

		if (string.IsNullOrEmpty(password))
		{
			throw new System.ArgumentNullException("password");
		}

		var symmetricKey = new System.Security.Cryptography.DESCryptoServiceProvider();
		// Because a fresh IV is made on every call, encrypting the same text twice gives different
		// output.
		symmetricKey.GenerateIV();
		var rfc2898 = new Rfc2898DeriveBytes(password, symmetricKey.IV, Iterations);
		// Eight bytes is the DES key length; TryDecrypt derives the same key only if it gets the
		// same password and IV.
		var readableKey = rfc2898.GetBytes(8);

		using (var memoryStream = new System.IO.MemoryStream())
		{
			using (var cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, symmetricKey.CreateEncryptor(readableKey, symmetricKey.IV), System.Security.Cryptography.CryptoStreamMode.Write))
			{
				// The IV goes straight into memoryStream, bypassing the encryptor, so it is stored
				// unencrypted as the first 8 bytes, before any ciphertext.
				memoryStream.Write(symmetricKey.IV, 0, symmetricKey.IV.Length);
				var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
				cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
				// This pads and writes the last block; without it ToArray would be missing the
				// tail of the ciphertext.
				cryptoStream.FlushFinalBlock();

				return Convert.ToBase64String(memoryStream.ToArray());
			}
		}
	}

	public bool TryDecrypt(string cipherText, string password, out string plainText)
	{
	
		// Null or empty input returns false with an empty string and throws nothing.
		if (string.IsNullOrEmpty(cipherText) || string.IsNullOrEmpty(password))
		{
			plainText = string.Empty;
			return false;
		}

		try
		{
			var cipherTextBytes = Convert.FromBase64String(cipherText);
			
			using (var memoryStream = new System.IO.MemoryStream(cipherTextBytes))
			{
				var symmetricKey = new System.Security.Cryptography.DESCryptoServiceProvider();
				var iv = new byte[8];
				// This takes the leading 8-byte IV and leaves the stream positioned at the
				// ciphertext that the decryptor reads next.
				memoryStream.Read(iv, 0, iv.Length);

				var rfc2898 = new Rfc2898DeriveBytes(password, iv, Iterations);
				var readableKey = rfc2898.GetBytes(8);

				using (var cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, symmetricKey.CreateDecryptor(readableKey, iv), System.Security.Cryptography.CryptoStreamMode.Read))
				{
					using (var streamReader = new System.IO.StreamReader(cryptoStream))
					{
						// StreamReader defaults to UTF-8, matching the encoding Encrypt used.
						plainText = streamReader.ReadToEnd();
						return true;
					}
				}
			}
		}
		catch (Exception e)
		{
			// Malformed Base64, truncated data or padding that fails under the derived key all end
			// here with false and an empty string.
			Console.WriteLine(e);
			plainText = string.Empty;
			return false;
		}
	}
}
