using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Encryption
{
	// DES decryption of whole byte arrays, the scheme of MD5.EncryptString_byte: the 8-character key is both key and IV.
	public class DES
	{
		// Returns null, with an error logged, when the data does not decrypt with this key.
		public static byte[] Decrypt_lit(byte[] data, string key)
		{
			System.Security.Cryptography.DES des = System.Security.Cryptography.DES.Create();
			des.Key = Encoding.ASCII.GetBytes(key);
			des.IV = des.Key;
			try
			{
				return des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
			}
			catch (CryptographicException e)
			{
				Debug.LogError("Decrypt_lit: " + e.Message);
				return null;
			}
		}
	}
}
