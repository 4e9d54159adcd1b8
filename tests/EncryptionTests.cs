using System.Linq;
using System.Text;
using Encryption;
using Xunit;

// Sticker and character bundles are DES-encrypted with the app's key and opened with DES.Decrypt_lit.
public class EncryptionTests
{
	[Fact]
	public void BytesEncryptedWithTheAppKeyComeBackWhole()
	{
		byte[] plain = new byte[1000];
		new System.Random(3).NextBytes(plain);
		byte[] encrypted = new MD5().EncryptString_byte(plain, MD5.GetICMkey());
		Assert.False(encrypted.SequenceEqual(plain));
		Assert.Equal(plain, DES.Decrypt_lit(encrypted, MD5.GetICMkey()));
	}

	[Fact]
	public void AWrongKeyFails()
	{
		byte[] plain = Encoding.UTF8.GetBytes("paster_s1_android.assetbundle");
		byte[] encrypted = new MD5().EncryptString_byte(plain, MD5.GetICMkey());
		byte[] decrypted = DES.Decrypt_lit(encrypted, "WRONGKEY");
		Assert.True(decrypted == null || !decrypted.SequenceEqual(plain));
	}

	// Random key bytes stay key characters, not mostly '?' for the bytes past ASCII.
	[Fact]
	public void GeneratedKeysAreNotMostlyPlaceholders()
	{
		string keys = string.Concat(Enumerable.Range(0, 100).Select(i => new MD5().GenerateKey()));
		Assert.Equal(800, keys.Length);
		Assert.True(keys.Count(c => c == '?') < 80, keys);
	}

	// "a" hashes to 0c…: every byte as two hex digits.
	[Fact]
	public void AFileHashIsTheStandardMD5Hex()
	{
		string file = System.IO.Path.GetTempFileName();
		System.IO.File.WriteAllText(file, "a");
		Assert.Equal("0cc175b9c0f1b6a831c399e269772661", EncryptXMLTest.getFileHash(file));
	}
}
