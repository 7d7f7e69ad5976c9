using UnityEngine;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// PlayerPrefs wrapper.
/// Using this class instead of PlayerPrefs makes it a bit harder to crack stored
/// values in the preferences file (for example game coins, unlocked levels and other).
/// Please keep in mind that this is just a tiny bump in the wall for those who want to
/// cheat your game. If the hacker is sufficiently motivated, nothing can prevent
/// him or her from cheating. Even if you store these tamper-proofing values on a server,
/// the data can be faked because the server can't know if the request came from the game
/// or from the hacker's script.
/// </summary>
public class ObfuscatedPrefs {
	//
	// Structure used for float and int conversion
	//
	[StructLayout(LayoutKind.Explicit)]
	private struct IntUnion {
		/// <summary>
		/// All three fields overlap, so writing f and reading i keeps the float's bits.
		/// </summary>
		[FieldOffset(0)]
		public int i;

		[FieldOffset(0)]
		public float f;

		[FieldOffset(0)]
		public uint u;
	}
	
	/// <summary>
	/// i0 and i1 each hold half of l and are saved under separate keys.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	private struct IntLongUnion {
		[FieldOffset(0)]
		public long l;

		[FieldOffset(0)]
		public int i0;

		[FieldOffset(4)]
		public int i1;
	}

	public static int GetInt(string key, int returnDefault = 0) {
		string hashedKey = GRHash.GetHash(key);
		if(!PlayerPrefs.HasKey(hashedKey)) return returnDefault;
		
		int obfuscatedValue = PlayerPrefs.GetInt(hashedKey);
		// A missing unlock key reads as 0, leaving the stored number unchanged.
		int unlockKey = PlayerPrefs.GetInt(GRHash.GetHash(key + "_zK"));
		return obfuscatedValue ^ unlockKey;
	}
	
	public static void SetInt(string key, int val) {
		// A fresh random key on each write, saved under the "_zK" suffix; XOR with it again
		// restores val.
		int unlockKey = UnityEngine.Random.Range(0, 99999999);				
		int obfuscatedValue = val ^ unlockKey;	
		PlayerPrefs.SetInt(GRHash.GetHash(key), obfuscatedValue);
		PlayerPrefs.SetInt(GRHash.GetHash(key + "_zK"), unlockKey);
	}
	
	public static float GetFloat(string key, float returnDefault = 0) {
		IntUnion u;
		u.i = 0; u.u = 0;
		// The default passes through GetInt as its bit pattern, so an absent key returns it
		// exactly.
		u.f = returnDefault;
		u.i = GetInt(key, u.i);
		return u.f;
	}
	
	public static void SetFloat(string key, float val) {
		IntUnion u;
		u.i = 0; u.u = 0;
		u.f = val;
		SetInt(key, u.i);
	}
	
	public static long GetLong(string key, long returnDefault = 0) {
		IntLongUnion u;
		u.i0 = 0; u.i1 = 0;
		u.l = returnDefault;
		u.i0 = GetInt(key + "_i0", u.i0);
		u.i1 = GetInt(key + "_i1", u.i1);
		return u.l;
	}
	
	public static void SetLong(string key, long val) {
		IntLongUnion u;
		u.i0 = 0; u.i1 = 0;
		u.l = val;
		SetInt(key + "_i0", u.i0);
		SetInt(key + "_i1", u.i1);
	}
	
	public static uint GetUInt(string key, uint returnDefault = 0) {
		IntUnion u;
		u.i = 0; u.u = 0;
		u.u = returnDefault;
		u.i = GetInt(key, u.i);
		return u.u;
	}
	
	public static void SetUInt(string key, uint val) {
		IntUnion u;
		u.i = 0; u.u = 0;
		u.u = val;
		SetInt(key, u.i);
	}
	
	public static string GetString(string key, string returnDefault) {
		string hashedKey = GRHash.GetHash(key);
		string hashKey = GRHash.GetHash(key + "_hash");
		if(!PlayerPrefs.HasKey(hashedKey)) return returnDefault;
		
		string str = PlayerPrefs.GetString(hashedKey);
		string hash = PlayerPrefs.GetString(hashKey);
		// A mismatch with the stored hash yields an empty string rather than returnDefault.
		if(GRHash.GetHash(str) != hash)
			return string.Empty; // string was cracked
		return str;
	}
	
	public static void SetString(string key, string val) {
		PlayerPrefs.SetString(GRHash.GetHash(key), val);
		PlayerPrefs.SetString(GRHash.GetHash(key + "_hash"), GRHash.GetHash(val));
	}
	
	public static bool GetBool(string key, bool returnDefault = false) {
		int val = returnDefault ? 1 : 0;
		val = GetInt(key, val);
		// Only a stored 1 reads as true.
		return val == 1;
	}
	
	public static void SetBool(string key, bool val) {
		SetInt(key, val ? 1 : 0);
	}

	public static DateTime GetDateTime(string key, DateTime returnDefault) {
		long storedTicks = GetLong(key, 0);
		// Zero ticks counts as unset, so a stored DateTime.MinValue reads as returnDefault.
		if(storedTicks == 0) return returnDefault;
		return new DateTime(storedTicks);
	}

	public static void SetDateTime(string key, DateTime val) {
		SetLong(key, val.Ticks);
	}
	
	public static void DeleteKey(string key) {
		PlayerPrefs.DeleteKey(GRHash.GetHash(key));
		PlayerPrefs.DeleteKey(GRHash.GetHash(key + "_zK"));
	}
}
