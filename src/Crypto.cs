using UnityEngine;
using System;

/// <summary>
/// Keeps the save's numbers in PlayerPrefs under their keys, not in plain: each is masked by its
/// key and written as base64.
/// </summary>
public class Crypto {
	static int Mask(string key){
		int mask = 0x5A3C96E1;
		foreach(char c in key)
			mask = mask * 31 + c;
		return mask;
	}

	public static void Save_int_key(string key, int value){
		PlayerPrefs.SetString(key, Convert.ToBase64String(BitConverter.GetBytes(value ^ Mask(key))));
	}

	/// <summary>
	/// A key never saved gives 0.
	/// </summary>
	public static int Load_int_key(string key){
		string saved = PlayerPrefs.GetString(key, string.Empty);
		if(saved == string.Empty){
			return 0;
		}
		return BitConverter.ToInt32(Convert.FromBase64String(saved), 0) ^ Mask(key);
	}
}
