// Stand-in replacement for the PlayerPrefsX plug-in: only the array getters and setters AEDatabase calls.
using UnityEngine;

/// <summary>
/// Keeps bool, int and string arrays in PlayerPrefs: the element count under "name__array__count"
/// and element i under "name__array__i" (bools as the ints 0 and 1, ints as ints, strings as
/// strings). One name holds one array whatever its element type; storing a shorter array deletes
/// the elements the longer one left behind. The setters do not call PlayerPrefs.Save; AEDatabase
/// does that when they report that the array was stored.
/// </summary>
public static class PlayerPrefsX
{
	private const string countSuffix = "__array__count";
	private const string elementSuffix = "__array__";

	/// <summary>
	/// Stores the array; false (and nothing written) when the array is null.
	/// </summary>
	public static bool SetBoolArray(string key, bool[] boolArray)
	{
		if (boolArray == null)
			return false;
		SetCount(key, boolArray.Length);
		for (int i = 0; i < boolArray.Length; i++)
			PlayerPrefs.SetInt(ElementKey(key, i), boolArray[i] ? 1 : 0);
		return true;
	}

	/// <summary>
	/// The stored array, or an empty one when none is stored under the key.
	/// </summary>
	public static bool[] GetBoolArray(string key)
	{
		bool[] result = new bool[GetCount(key)];
		for (int i = 0; i < result.Length; i++)
			result[i] = PlayerPrefs.GetInt(ElementKey(key, i), 0) != 0;
		return result;
	}

	public static bool SetIntArray(string key, int[] intArray)
	{
		if (intArray == null)
			return false;
		SetCount(key, intArray.Length);
		for (int i = 0; i < intArray.Length; i++)
			PlayerPrefs.SetInt(ElementKey(key, i), intArray[i]);
		return true;
	}

	public static int[] GetIntArray(string key)
	{
		int[] result = new int[GetCount(key)];
		for (int i = 0; i < result.Length; i++)
			result[i] = PlayerPrefs.GetInt(ElementKey(key, i), 0);
		return result;
	}

	/// <summary>
	/// A null element is stored as the empty string.
	/// </summary>
	public static bool SetStringArray(string key, string[] stringArray)
	{
		if (stringArray == null)
			return false;
		SetCount(key, stringArray.Length);
		for (int i = 0; i < stringArray.Length; i++)
			PlayerPrefs.SetString(ElementKey(key, i), stringArray[i] ?? string.Empty);
		return true;
	}

	public static string[] GetStringArray(string key)
	{
		string[] result = new string[GetCount(key)];
		for (int i = 0; i < result.Length; i++)
			result[i] = PlayerPrefs.GetString(ElementKey(key, i), string.Empty);
		return result;
	}

	private static string ElementKey(string key, int index)
	{
		return key + elementSuffix + index;
	}

	private static int GetCount(string key)
	{
		int count = PlayerPrefs.GetInt(key + countSuffix, 0);
		return count < 0 ? 0 : count;
	}

	/// <summary>
	/// Writes the new count and deletes the elements past it that an earlier, longer array left.
	/// </summary>
	private static void SetCount(string key, int count)
	{
		int oldCount = GetCount(key);
		for (int i = count; i < oldCount; i++)
			PlayerPrefs.DeleteKey(ElementKey(key, i));
		PlayerPrefs.SetInt(key + countSuffix, count);
	}
}
