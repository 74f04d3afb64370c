/*
 * Hashes a string's UTF-8 bytes with MD5 and returns the 16-byte digest as 32 uppercase
 * hexadecimal characters.
 */
using System.Security.Cryptography;
using System.Text;


namespace Dorronex.Core
{
	public static class SystemExtensions
	{
		public static string GetMd5Hash (this string input)
		{
			MD5 md5Hash = MD5.Create ();

			byte[] inputBytes = Encoding.UTF8.GetBytes(input);
			byte[] md5Bytes = md5Hash.ComputeHash(inputBytes);
			StringBuilder hexBuilder = new StringBuilder ();
			for (int i = 0; i < md5Bytes.Length; i++) {
				// "X2" writes each byte as two uppercase hex digits, so the byte 10 becomes "0A".
				hexBuilder.Append (md5Bytes[i].ToString("X2"));
			}
			return hexBuilder.ToString();
		}

	}
}
