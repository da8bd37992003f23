/*
 * Encrypts and decrypts with AES-128 in CBC mode with PKCS7 padding, using one key and IV held in
 * static fields. Init must run first to fill those fields; until then each method returns null.
 * The string pair passes text through UTF-16 (Encoding.Unicode) bytes and Base64, so Decrypt
 * reverses Encrypt(string). The byte pair skips the text step, so DecryptByte reverses
 * Encrypt(byte[]). Each call builds a fresh provider with the same settings and IV, so the same
 * input always gives the same output.
 */
using System;
using System.Security.Cryptography;
using System.Text;


namespace CNLib
{
	public class AES128
	{
		private static byte[] AesIvData;
		private static byte[] AesKeyData;

		/// <summary>
		/// クラス初期化
		/// </summary>
		public static void Init()
		{
			// Each UTF-8 byte count must be 16, because AES-128 takes a 16-byte IV and a 16-byte
			// key; any other length makes the IV or Key assignments in the methods throw.
			AesIvData = Encoding.UTF8.GetBytes("YOUR_AES_IV_HERE");
			AesKeyData = Encoding.UTF8.GetBytes("YOUR_AES_KEY_128");
		}

		/// <summary>
		/// AES 暗号文字列変換
		/// </summary>
		/// <param name="text">text 暗号化文字列</param>
		/// <returns>変換文字列</returns>
		public static string Encrypt( string text )
		{
			// Both fields stay null until Init runs, so callers get null instead of an exception
			// and must check for it.
			if ( null == AesIvData || null == AesKeyData )
			{
				return null;
			}

			// AesCryptoServiceProviderオブジェクト作成.
			AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
			aes.BlockSize = 128;
			aes.KeySize = 128;
			aes.IV = AesIvData;
			aes.Key = AesKeyData;
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;


			// 文字列をバイト型配列に変換する.
			byte[] src = Encoding.Unicode.GetBytes( text );

			// 暗号化する
			byte[] encrypted;
			using ( ICryptoTransform encryptor = aes.CreateEncryptor() )
			{
				// PKCS7 always adds 1 to 16 bytes, rounding up to a multiple of 16: "ab" is 4
				// UTF-16 bytes, giving 16 bytes of ciphertext and 24 Base64 characters.
				encrypted = encryptor.TransformFinalBlock( src, 0, src.Length );
			}

			// バイト型配列を文字列に変換して返します.
			return Convert.ToBase64String( encrypted );
		}

		/// <summary>
		/// AES 複号文字列変換
		/// </summary>
		/// <param name="text">text 複号化文字列</param>
		/// <returns>変換文字列</returns>
		public static string Decrypt( string text )
		{
			if ( null == AesIvData || null == AesKeyData )
			{
				return null;
			}

			// AesCryptoServiceProviderオブジェクト作成.
			AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
			aes.BlockSize = 128;
			aes.KeySize = 128;
			aes.IV = AesIvData;
			aes.Key = AesKeyData;
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;

			// 文字列をバイト型配列に戻す.
			byte[] src = Convert.FromBase64String( text );

			// 複号する.
			byte[] decrypted;
			using ( ICryptoTransform decryptor = aes.CreateDecryptor() )
			{
				// Removes the padding, and throws a CryptographicException if the data is not
				// whole 16-byte blocks or the padding is invalid.
				decrypted = decryptor.TransformFinalBlock( src, 0, src.Length );
			}

			// バイト型配列を文字列に変換して返します.
			return Encoding.Unicode.GetString( decrypted );
		}

		/// <summary>
		///  重載添加一个接受byte[]類型參數的Encrypt方法
		/// </summary>
		public static string Encrypt( byte[] src )
		{
			if ( null == AesIvData || null == AesKeyData )
			{
				return null;
			}

			// AesCryptoServiceProviderオブジェクト作成.
			AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
			aes.BlockSize = 128;
			aes.KeySize = 128;
			aes.IV = AesIvData;
			aes.Key = AesKeyData;
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;

			// 暗号化する
			byte[] encrypted;
			using ( ICryptoTransform encryptor = aes.CreateEncryptor() )
			{
				// An empty array still yields one full 16-byte padding block.
				encrypted = encryptor.TransformFinalBlock( src, 0, src.Length );
			}

			// バイト型配列を文字列に変換して返します.
			return Convert.ToBase64String( encrypted );
		}

		/// <summary>
		/// 添加一个返回byte[]失和的Decrypt方法
		/// </summary>
		public static byte[] DecryptByte( string text )
		{
			if ( null == AesIvData || null == AesKeyData )
			{
				return null;
			}

			// AesCryptoServiceProviderオブジェクト作成.
			AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
			aes.BlockSize = 128;
			aes.KeySize = 128;
			aes.IV = AesIvData;
			aes.Key = AesKeyData;
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;

			// 文字列をバイト型配列に戻す.
			byte[] src = Convert.FromBase64String( text );

			// 複号する.
			byte[] decrypted;
			using ( ICryptoTransform decryptor = aes.CreateDecryptor() )
			{
				// Returns the bytes as they are, with no UTF-16 decoding, which matches
				// Encrypt(byte[]).
				decrypted = decryptor.TransformFinalBlock( src, 0, src.Length );
			}

			// バイト型配列を返します.
			return decrypted;
		}
	}
}
