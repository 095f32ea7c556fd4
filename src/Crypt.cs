using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Encrypt draws a random salt and puts it before the ciphertext; Decrypt reads it back and rebuilds
/// the same key and IV from it and the password, so Decrypt works only with the exact password used
/// to Encrypt.
/// </summary>
public class Crypt
{
	private const int SaltSize = 16;

	public static string Encrypt(string sourceString, string password) {
		RijndaelManaged rijndael = new RijndaelManaged();

		byte[] salt = new byte[SaltSize];
		RandomNumberGenerator.Create().GetBytes(salt);
		byte[] key, iv;
		GenerateKeyFromPassword(password, salt, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
		rijndael.Key = key;
		rijndael.IV = iv;
		
		byte[] strBytes = Encoding.UTF8.GetBytes(sourceString);
		using( ICryptoTransform encryptor = rijndael.CreateEncryptor() ) {
			byte[] encBytes = encryptor.TransformFinalBlock(strBytes, 0, strBytes.Length);
			byte[] saltAndEncBytes = new byte[SaltSize + encBytes.Length];
			salt.CopyTo(saltAndEncBytes, 0);
			encBytes.CopyTo(saltAndEncBytes, SaltSize);
			return Convert.ToBase64String(saltAndEncBytes);
		}
	}
	
	public static string Decrypt(string sourceString, string password) {
		RijndaelManaged rijndael = new RijndaelManaged();

		byte[] encBytes = Convert.FromBase64String(sourceString);
		byte[] salt = new byte[SaltSize];
		Array.Copy(encBytes, salt, SaltSize);
		byte[] key, iv;
		GenerateKeyFromPassword(password, salt, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
		rijndael.Key = key;
		rijndael.IV = iv;
		
		using( ICryptoTransform decryptor = rijndael.CreateDecryptor() ) {
			byte[] strBytes = decryptor.TransformFinalBlock(encBytes, SaltSize, encBytes.Length - SaltSize);
			return Encoding.UTF8.GetString(strBytes);
		}
	}

	private static void GenerateKeyFromPassword(string password, byte[] salt, int keySize, out byte[] key, int blockSize, out byte[] iv) {
		// Each Encrypt draws a new random salt, so the same text and password give a different key,
		// IV and ciphertext each time.
		Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(password, salt);
		deriveBytes.IterationCount = 1000;
		
		// Key and IV are read one after the other from the same stream: 32 key bytes for 256-bit
		// keys, then 16 IV bytes for a 128-bit block.
		key = deriveBytes.GetBytes( keySize / 8 );
		iv = deriveBytes.GetBytes( blockSize / 8 );
	}
}
