using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Keeps saved text unreadable: AES with an app-internal key, and a XOR mask by a key string.
/// </summary>
public static class Crypt
{
	// The AES key is the SHA-256 of this app-internal text.
	static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("Daltavik.Crypt.SaveData"));

	/// <summary>
	/// AES-CBC with a random IV put in front of the cipher text; the result is Base64.
	/// </summary>
	public static string Encrypt(string text)
	{
		using (var aes = Aes.Create()) {
			aes.Key = key;
			aes.GenerateIV();
			var plain = Encoding.UTF8.GetBytes(text);
			var cipher = aes.EncryptCbc(plain, aes.IV);
			var all = new byte[aes.IV.Length + cipher.Length];
			aes.IV.CopyTo(all, 0);
			cipher.CopyTo(all, aes.IV.Length);
			return Convert.ToBase64String(all);
		}
	}

	/// <summary>
	/// Reverses Encrypt.
	/// </summary>
	public static string Decrypt(string text)
	{
		var all = Convert.FromBase64String(text);
		using (var aes = Aes.Create()) {
			aes.Key = key;
			return Encoding.UTF8.GetString(aes.DecryptCbc(all.AsSpan(16), all.AsSpan(0, 16)));
		}
	}

	/// <summary>
	/// XORs each character with the key's character at that place (key repeated), so applying it
	/// twice gives the text back. An empty key leaves the text as it is.
	/// </summary>
	public static string XORIt(string key, string text)
	{
		if (string.IsNullOrEmpty(key)) {
			return text;
		}
		var chars = text.ToCharArray();
		for (int i = 0; i < chars.Length; i++) {
			chars[i] = (char)(chars[i] ^ key[i % key.Length]);
		}
		return new string(chars);
	}
}
