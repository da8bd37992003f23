using Xunit;

namespace eNetData.Tests
{
	public class PacketCipherTests
	{
		[Fact]
		public void EncryptedTextDecryptsToTheSameTextAfterInit()
		{
			CNLib.AES128.Init();
			string sealedText = CNLib.AES128.Encrypt("{\"uid\":7}");
			Assert.NotEqual("{\"uid\":7}", sealedText);
			Assert.Equal("{\"uid\":7}", CNLib.AES128.Decrypt(sealedText));
		}
	}
}
