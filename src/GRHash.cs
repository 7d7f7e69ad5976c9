/*
 * Returns the MD5 of a string's UTF-8 bytes as lowercase hex. Each of the 16 bytes is padded to
 * two digits, giving 32 characters; for example byte 0x0A becomes "0a".
 */
using UnityEngine;
using System.Security.Cryptography;

public class GRHash
{
	protected static MD5 md5;
	
	
	public static string GetHash(string str)
	{
		System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
		byte[] bytes = encoder.GetBytes(str);
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hash = md5.ComputeHash(bytes);
		
		string result = string.Empty;
		for (int i=0; i<hash.Length; i++) {
			result += System.Convert.ToString (hash [i], 16).PadLeft (2, '0');
		}
		
		return result.PadLeft (32, '0');
	}
}
