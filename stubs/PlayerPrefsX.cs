// A small working replacement for PlayerPrefsX (a community script for Unity, not served here):
// each array is kept as one PlayerPrefs string under its own key, its entries joined by '|'
// (the entries themselves hold '_').
using System;
using UnityEngine;

public class PlayerPrefsX
{
	const char Separator = '|';

	static string[] Read(string key)
	{
		string saved = PlayerPrefs.GetString(key, "");
		return saved == "" ? null : saved.Split(Separator);
	}

	// The saved array, or an empty one when none is saved.
	public static int[] GetIntArray(string key)
	{
		return GetIntArray(key, 0, 0);
	}

	public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
	{
		string[] saved = Read(key);
		return saved == null ? Filled(defaultValue, defaultSize) : Array.ConvertAll(saved, int.Parse);
	}

	static T[] Filled<T>(T value, int size)
	{
		T[] array = new T[size];
		for (int i = 0; i < size; i++) array[i] = value;
		return array;
	}

	public static bool SetIntArray(string key, int[] intArray)
	{
		PlayerPrefs.SetString(key, string.Join(Separator.ToString(), intArray));
		return true;
	}

	public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
	{
		return Read(key) ?? Filled(defaultValue, defaultSize);
	}

	public static bool SetStringArray(string key, string[] stringArray)
	{
		PlayerPrefs.SetString(key, string.Join(Separator.ToString(), stringArray));
		return true;
	}
}
