/*
 * Encrypts strings with Rijndael and returns Base64 ciphertext, deriving key and IV from a fixed
 * passphrase. Because of that, the same plaintext gives the same string every time. The set
 * helpers format a value with ToString and encrypt it; the get helpers decrypt and parse it back.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System.IO;

public class SecurityManager {
	
	private static SecurityManager root;
	
	public SecurityManager(){
		
		root = this;
	}
	
	private static string Password = "PASSWORD_PLACEHOLDER"; 


	//----------------------------------------------------------------------------
	/**
	 * @brief 싱글톤 선언
	 */
	public static SecurityManager instance
	{
		get
		{
			if (root == null) {
				root = new SecurityManager();
			}
			return root;
		}
	}
	
	
	public static string encrypt(string InputText)
	{
		RijndaelManaged RijndaelCipher = new RijndaelManaged();
		// Uses UTF-16 bytes: "42" is 4 bytes, padded to one 16-byte block, giving 24 Base64
		// characters.
		byte[] PlainText = System.Text.Encoding.Unicode.GetBytes(InputText);
		// The salt is the ASCII digits of the passphrase length, so key and IV depend only on the
		// passphrase.
		byte[] Salt = Encoding.ASCII.GetBytes(Password.Length.ToString());
		
		PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(Password, Salt);
		// Reads 32 key bytes and then 16 IV bytes in sequence. decrypt keeps the same order so
		// both sides derive the same pair.
		ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));
		
		MemoryStream memoryStream = new MemoryStream();
		CryptoStream cryptoStream = new CryptoStream(memoryStream, Encryptor, CryptoStreamMode.Write);
		cryptoStream.Write(PlainText, 0, PlainText.Length);
		cryptoStream.FlushFinalBlock();
		byte[] CipherBytes = memoryStream.ToArray();
		memoryStream.Close();
		cryptoStream.Close();
		
		return System.Convert.ToBase64String(CipherBytes);
	}
	
	public static string decrypt(string InputText)
	{
		RijndaelManaged RijndaelCipher = new RijndaelManaged();
		
		byte[] EncryptedData = System.Convert.FromBase64String(InputText);
		byte[] Salt = Encoding.ASCII.GetBytes(Password.Length.ToString());
		PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(Password, Salt);
		
		ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));
		MemoryStream memoryStream = new MemoryStream(EncryptedData);
		CryptoStream cryptoStream = new CryptoStream(memoryStream, Decryptor, CryptoStreamMode.Read);
		
		// Plaintext is never longer than the ciphertext, so this buffer is large enough.
		// DecryptedCount trims it.
		byte[] PlainText = new byte[EncryptedData.Length];
		
		int DecryptedCount = cryptoStream.Read(PlainText, 0, PlainText.Length);
		
		memoryStream.Close();
		cryptoStream.Close();
		
		return System.Text.Encoding.Unicode.GetString(PlainText, 0, DecryptedCount);
	}


	public static int getInt(string value)
	{
		// A string that is not valid Base64 or not ciphertext from encrypt throws here instead of
		// returning a value.
		return int.Parse (decrypt (value));
	}

	public static float getFloat(string value)
	{
		return float.Parse (decrypt (value));
	}

	public static string getString(string value)
	{
		return decrypt (value);
	}

	public static string setInt(int value)
	{
		return encrypt (value.ToString ());
	}

	public static string setFloat(float value)
	{
		return encrypt (value.ToString ());
	}

	public static string setString(string value)
	{
		return encrypt (value);
	}
}
