using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Both sides rebuild the same key and IV from the password, so Decrypt works only with the exact
/// password used to Encrypt.
/// </summary>
public class Crypt
{
	public static string Encrypt(string sourceString, string password) {
		RijndaelManaged rijndael = new RijndaelManaged();

		byte[] key, iv;
		GenerateKeyFromPassword(password, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
		rijndael.Key = key;
		rijndael.IV = iv;
		
		byte[] strBytes = Encoding.UTF8.GetBytes(sourceString);
		using( ICryptoTransform encryptor = rijndael.CreateEncryptor() ) {
			byte[] encBytes = encryptor.TransformFinalBlock(strBytes, 0, strBytes.Length);
			return Convert.ToBase64String(encBytes);
		}
	}
	
	public static string Decrypt(string sourceString, string password) {
		RijndaelManaged rijndael = new RijndaelManaged();

		byte[] key, iv;
		GenerateKeyFromPassword(password, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
		rijndael.Key = key;
		rijndael.IV = iv;
		
		byte[] encBytes = Convert.FromBase64String(sourceString);
		using( ICryptoTransform decryptor = rijndael.CreateDecryptor() ) {
			byte[] strBytes = decryptor.TransformFinalBlock(encBytes, 0, encBytes.Length);
			return Encoding.UTF8.GetString(strBytes);
		}
	}

	private static void GenerateKeyFromPassword(string password, int keySize, out byte[] key, int blockSize, out byte[] iv) {
		// A fixed salt and a derived IV mean the same text and password always give the same
		// ciphertext.
		byte[] salt = Encoding.UTF8.GetBytes("salt >= 8byte");
		
		Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(password, salt);
		deriveBytes.IterationCount = 1000;
		
		// Key and IV are read one after the other from the same stream: 32 key bytes for 256-bit
		// keys, then 16 IV bytes for a 128-bit block.
		key = deriveBytes.GetBytes( keySize / 8 );
		iv = deriveBytes.GetBytes( blockSize / 8 );
	}
}
