using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Decrypts the texts the servers send encrypted (profile image URLs): Base64 of AES-256-CBC with
/// the SHA-256 of the key, the IV leading, as the packet envelope does.
/// </summary>
public static class PacketEncrypt
{
	public static string AES_decrypt(string text, string key)
	{
		byte[] bytes = Convert.FromBase64String(text);
		using (Aes aes = Aes.Create())
		{
			aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key ?? string.Empty));
			return Encoding.UTF8.GetString(aes.DecryptCbc(bytes.AsSpan(16).ToArray(), bytes.AsSpan(0, 16).ToArray()));
		}
	}
}
