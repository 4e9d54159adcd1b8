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
}
