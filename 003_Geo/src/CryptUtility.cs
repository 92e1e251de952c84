/*
 * Encrypts strings for storage on the device with AES-256 in CBC mode and PKCS7 padding, returning
 * Base64, and reverses it. Both directions build their key and IV in create_aes from the
 * application identifier alone, so within one app a given input always maps to the same output.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 端末に保存する値の暗号化( AES、Base64 文字列で保存 )
/// 鍵はアプリケーションIDから作るので、別のアプリの保存データは読めない
/// </summary>
public static class CryptUtility
{
	/// <summary>鍵を作る時に混ぜる値</summary>
	private const string KEY_SALT = "GeoPrefs";

	/// <summary>
	/// 暗号化( null は空文字として扱う )
	/// </summary>
	public static string Encyript( string _plain_text )
	{
		byte[] plain = Encoding.UTF8.GetBytes( _plain_text ?? string.Empty );
		using( Aes aes = create_aes() )
		using( ICryptoTransform encryptor = aes.CreateEncryptor() )
		{
			// PKCS7 pads to whole 16-byte blocks: empty input gives 16 bytes (24 Base64
			// characters), and 16 input bytes give 32.
			return Convert.ToBase64String( encryptor.TransformFinalBlock( plain, 0, plain.Length ) );
		}
	}

	/// <summary>
	/// 復号( 復号できない値は空文字 )
	/// </summary>
	public static string Decrypt( string _cipher_text )
	{
		if( string.IsNullOrEmpty( _cipher_text ) )
		{
			return string.Empty;
		}
		try
		{
			byte[] cipher = Convert.FromBase64String( _cipher_text );
			using( Aes aes = create_aes() )
			using( ICryptoTransform decryptor = aes.CreateDecryptor() )
			{
				return Encoding.UTF8.GetString( decryptor.TransformFinalBlock( cipher, 0, cipher.Length ) );
			}
		}
		catch( FormatException )
		{
			return string.Empty;
		}
		catch( CryptographicException )
		{
			return string.Empty;
		}
	}

	private static Aes create_aes()
	{
		// SHA-256 yields exactly 32 bytes for the key; the IV is the 16-byte MD5 of that hash.
		byte[] key_source = SHA256.HashData( Encoding.UTF8.GetBytes( KEY_SALT + UnityEngine.Application.identifier ) );
		byte[] key	= new byte[32];
		byte[] iv	= new byte[16];
		Array.Copy( key_source, key, 32 );
		Array.Copy( MD5.HashData( key_source ), iv, 16 );

		Aes aes = Aes.Create();
		aes.Key		= key;
		aes.IV		= iv;
		aes.Mode	= CipherMode.CBC;
		aes.Padding	= PaddingMode.PKCS7;
		return aes;
	}
}
