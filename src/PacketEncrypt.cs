using System;
using System.Text;

/// <summary>
/// Decrypts the texts the servers send encrypted (profile image URLs): Base64 of AES-256-CBC with
/// the SHA-256 of the key, the IV leading, as the packet envelope does.
/// </summary>
public static class PacketEncrypt
{
	public static string AES_decrypt(string text, string key)
	{
		return Encoding.UTF8.GetString(PacketJsonMapper.Aes(key, Convert.FromBase64String(text), false));
	}
}
