/*
 * Wraps the .NET DES provider to encrypt and decrypt strings and byte arrays, using one ASCII key
 * string as both the DES key and the IV. EncryptString UTF-8 encodes its input and returns the
 * ciphertext as dash-separated hex, and DecryptString parses that exact format back, so the two
 * must be used as a pair; the _byte pair works on raw bytes instead. GetICMkey supplies a fixed
 * key string, and GenerateKey makes a random key string of the provider's key length. Each encrypt
 * or decrypt call builds a fresh provider, so the methods share no state.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace Encryption
{
    class MD5
    {
        public MD5()
        {
        }
        /// <summary>
        /// Decryption in WWWLoadTest passes this string to DecryptString_byte, so bundles loaded
        /// there must have been encrypted with the same string.
        /// </summary>
        public static string GetICMkey()
        {
            return "CHANGEME";
        }

        ///<summary>
        ///获取随机密钥
        ///</summary>
        ///<returns>随机生成的密钥</returns>
        public string GenerateKey()
        {
            DESCryptoServiceProvider desCrypto = new DESCryptoServiceProvider();
            ASCIIEncoding asciiEncoding = new ASCIIEncoding();
            byte[] key = desCrypto.Key;
            // Clearing the top bit keeps each byte in 0 to 127, so the ASCII decode below is
            // lossless and ASCII.GetBytes in the other methods gets the same 8 bytes back.
            for (int i = 0; i < key.Length; i++) key[i] &= 0x7F;
            return asciiEncoding.GetString(key);
        }

        /// <summary>   
        /// DES加密字符串   
        /// </summary>   
        /// <param name="sInputString">待加密的字符串</param>   
        /// <param name="sKey">加密密钥,要求为8位</param>   
        /// <returns>加密后的字符串</returns>   
        public string EncryptString(string sInputString, string sKey)
        {
            byte[] data = Encoding.UTF8.GetBytes(sInputString);
            //原始的Key我想做保存，但是，从标准库看，不支持这种操作，这让沟通变得两难，加密必须双方协商。这点很不好。。      
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            // The key string must encode to exactly 8 ASCII bytes, the DES key and block size,
            // because it is also assigned as the IV; any other length makes these setters throw.
            DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            var encryptTransform = DES.CreateEncryptor();
            // The provider's default padding rounds the output up to whole 8-byte blocks, so the
            // 12-byte "hello world!" becomes 16 bytes of ciphertext.
            var resultByteArray = encryptTransform.TransformFinalBlock(data, 0, data.Length);
            // BitConverter.ToString writes each byte as two uppercase hex digits joined by '-', so
            // bytes 0x0A and 0xFF give "0A-FF".
            return BitConverter.ToString(resultByteArray);

        }
        /// <summary>
        /// DES加密2进制数组
        /// </summary>
        /// <param name="bInputByte">待加密的数组</param>
        /// <param name="sKey">加密密钥,要求为8位</param>
        /// <returns>加密后的数组</returns>
        public byte[] EncryptString_byte(byte[] bInputByte, string sKey)
        {
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            var encryptTransform = DES.CreateEncryptor();
            var resultByteArray = encryptTransform.TransformFinalBlock(bInputByte, 0, bInputByte.Length);
            return resultByteArray;
        }

        /// <summary>   
        /// DES解密字符串   
        /// </summary>   
        /// <param name="sInputString">待解密的字符串</param>   
        /// <param name="sKey">解密密钥,要求为8位,和加密密钥相同</param>  
        /// <returns>解密后的字符串</returns>   
        public String DecryptString(string sInputString, string sKey)
        {
            // Each dash-separated token is parsed as one hex byte, reversing EncryptString; an
            // empty input gives one empty token, and byte.Parse throws on it.
            string[] sInput = sInputString.Split("-".ToCharArray());
            byte[] data = new byte[sInput.Length];
            for (int i = 0; i < sInput.Length; i++)
            {
                data[i] = byte.Parse(sInput[i], System.Globalization.NumberStyles.HexNumber);
            }
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            var decryptTransform = DES.CreateDecryptor();
            var resultArray = decryptTransform.TransformFinalBlock(data, 0, data.Length);
            return UTF8Encoding.UTF8.GetString(resultArray);
        }

        /// <summary>
        /// DES解密2进制数组
        /// </summary>
        /// <param name="bInputByte">待解密的数组</param>
        /// <param name="sKey">解密密钥,要求为8位,和加密密钥相同</param>
        /// <returns>解密后的数组</returns>
        public byte[] DecryptString_byte(byte[] bInputByte, string sKey)
        {
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            var decryptTransform = DES.CreateDecryptor();
            // The input must be whole 8-byte blocks encrypted with the same key string; the
            // padding is stripped here, so the result is shorter than the input.
            var resultArray = decryptTransform.TransformFinalBlock(bInputByte, 0, bInputByte.Length);
            return resultArray;
        }
    }
}
