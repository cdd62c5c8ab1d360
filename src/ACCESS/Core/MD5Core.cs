/*
 * MD5 digests of text and bytes. Text is hashed as its UTF-8 bytes; GetHashString gives the 16
 * digest bytes as 32 lower-case hex digits.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace ACCESS.Core
{
	public static class MD5Core
	{
		public static byte[] GetHash(string input)
		{
			return GetHash(Encoding.UTF8.GetBytes(input));
		}

		public static byte[] GetHash(byte[] input)
		{
			return MD5.HashData(input);
		}

		public static string GetHashString(string input)
		{
			return Convert.ToHexString(GetHash(input)).ToLowerInvariant();
		}
	}
}
