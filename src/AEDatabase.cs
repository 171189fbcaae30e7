/*
 * Static key-value storage over Unity PlayerPrefs. Scalar getters pass a default straight through,
 * setters write and then call PlayerPrefs.Save, and Vector3 and Color values are split into one
 * float key per component under fixed suffixes. Array reads and writes are handed to PlayerPrefsX.
 * _PrefixVar<T> builds a type-and-name prefix and routes its indexer through getter, setter and
 * existence delegates, which the factory methods fill with the matching AEDatabase methods.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

// This is a stand-alone, wrapper class for the dictionary-like
// functionality of PlayerPrefs.  This attempts to adhere to the
// API documentation provided by Unity:
//
// http://unity3d.com/support/documentation/ScriptReference/PlayerPrefs.html

public class AEDatabase : MonoBehaviour
{
	// deletes all current keys
	public static void ClearDatabase()
	{
		// PlayerPrefs.DeleteAll removes every stored key, including keys written without this
		// class and the component keys behind vectors and colors.
		PlayerPrefs.DeleteAll();
	}


	/*
	 * HasKey
	 *
	 * check for key
	 */
	public static bool HasKey(string name)
	{
		return PlayerPrefs.HasKey(name);
	} // HasKey()


	/*
	 * GetBool
	 *
	 * bool getter
	 */
	public static bool GetBool(string name, bool defaultValue = false)
	{
		// Bools are stored as ints, true as 1 and false as 0, and Convert.ToBoolean turns any
		// non-zero int back into true, so a stored 5 reads as true. The default goes through the
		// same conversion, so a missing key returns it unchanged.
		return Convert.ToBoolean(PlayerPrefs.GetInt(name, Convert.ToInt32(defaultValue)));
	}


	/*
	 * GetInt
	 *
	 * int getter
	 */
	public static int GetInt(string name, int defaultValue = 0)
	{
		return PlayerPrefs.GetInt(name, defaultValue);
	}


	/*
	 * HasVector3
	 *
	 * does this key exist AND is it a vector 3?
	 */
	public static bool HasVector3(string name)
	{ 
		// A vector named "pos" lives under "pos__v3__x", "pos__v3__y" and "pos__v3__z". The plain
		// key "pos" is never written, so HasKey on it stays false, and all three component keys
		// must exist.
		return PlayerPrefs.HasKey( name + "__v3__x" ) 
			&& PlayerPrefs.HasKey( name + "__v3__y" ) 
			&& PlayerPrefs.HasKey( name + "__v3__z" ); 
	}


	/*
	 * GetVector3
	 *
	 * Vector 3 getter
	 */
	public static Vector3 GetVector3(string name, Vector3 defaultValue)
	{
		Vector3 	value = defaultValue;

		// Components are read only when all three keys exist; if any is missing the whole default
		// comes back, never a mix of stored and default components.
		if( HasVector3(name) == true )
		{
			value.x = PlayerPrefs.GetFloat( name + "__v3__x" );
			value.y = PlayerPrefs.GetFloat( name + "__v3__y" );
			value.z = PlayerPrefs.GetFloat( name + "__v3__z" );
		}

		return value;
	}


	/*
	 * HasColor
	 *
	 * check to see if key exists AND it is in the proper format
	 */
	public static bool HasColor(string name)
	{
		// Colors use four keys with the suffixes __color__r, __color__g, __color__b and
		// __color__a, and count as present only when all four exist.
		return PlayerPrefs.HasKey( name + "__color__r" ) 
			&& PlayerPrefs.HasKey( name + "__color__g" ) 
			&& PlayerPrefs.HasKey( name + "__color__b" )
			&& PlayerPrefs.HasKey( name + "__color__a" ); 
	}


	/*
	 * GetColor
	 *
	 * color getter
	 */
	public static Color GetColor(string name, Color defaultValue)
	{
		Color 		value = defaultValue;

		if( HasColor(name) == true )
		{
			value.r = PlayerPrefs.GetFloat( name + "__color__r" );
			value.g = PlayerPrefs.GetFloat( name + "__color__g" );
			value.b = PlayerPrefs.GetFloat( name + "__color__b" );
			value.a = PlayerPrefs.GetFloat( name + "__color__a" );
		}

		return value;
	}


	/*
	 * GetFloat
	 *
	 * float getter
	 */
	public static float GetFloat(string name, float defaultValue = 0f)
	{
		return PlayerPrefs.GetFloat(name, defaultValue);
	}

	/*
	 * GetString
	 *
	 * string getter
	 */
	public static string GetString(string name, string defaultValue = "")
	{
		return PlayerPrefs.GetString(name, defaultValue);
	}


	/*
	 * GetBoolArray
	 *
	 * bool[] getter
	 */
	public static bool[] GetBoolArray(string name)
	{
		return PlayerPrefsX.GetBoolArray(name);
	}


	/*
	 * GetStringArray
	 *
	 * string[] getter
	 */
	public static string[] GetStringArray(string name)
	{
		return PlayerPrefsX.GetStringArray(name);
	}


	/*
	 * GetIntArray
	 *
	 * int[] getter
	 */
	public static int[] GetIntArray(string name)
	{
		return PlayerPrefsX.GetIntArray(name);
	}


	/*
	 * SetBool
	 *
	 * bool setter
	 */
	public static void SetBool(string name, bool value)
	{
		PlayerPrefs.SetInt(name, Convert.ToInt32(value));
		// Every scalar, vector and color setter calls PlayerPrefs.Save right after writing,
		// flushing to storage on each call rather than at application quit, so many writes in a
		// row each pay that cost.
		PlayerPrefs.Save();
	}


	/*
	 * SetInt
	 *
	 * int setter
	 */
	public static void SetInt(string name, int value)
	{
		PlayerPrefs.SetInt(name, value);
		PlayerPrefs.Save();
	}


	/*
	 * SetVector3
	 *
	 * Vector3 setter
	 * store as floats
	 */
	public static void SetVector3(string name, Vector3 value)
	{
		// set the _prefixed_ values
		PlayerPrefs.SetFloat( name + "__v3__x", value.x );
		PlayerPrefs.SetFloat( name + "__v3__y", value.y );
		PlayerPrefs.SetFloat( name + "__v3__z", value.z );

		// Save runs only after all three components are written, so once this call returns,
		// HasVector3 reports true for this name.
		PlayerPrefs.Save();
	}


	/*
	 * SetColor
	 *
	 * Color setter
	 * store as floats
	 */
	public static void SetColor(string name, Color value)
	{
		// set the _prefixed_ values
		PlayerPrefs.SetFloat( name + "__color__r", value.r );
		PlayerPrefs.SetFloat( name + "__color__g", value.g );
		PlayerPrefs.SetFloat( name + "__color__b", value.b );
		PlayerPrefs.SetFloat( name + "__color__a", value.a );

		PlayerPrefs.Save();
	}


	/*
	 * SetFloat
	 *
	 * float setter
	 */
	public static void SetFloat(string name, float value)
	{
		PlayerPrefs.SetFloat(name, value);
		PlayerPrefs.Save();
	}


	/*
	 * SetString
	 *
	 * string setter
	 */
	public static void SetString(string name, string value)
	{
		PlayerPrefs.SetString(name, value);
		PlayerPrefs.Save();
	}


	/*
	 * SetBoolArray
	 *
	 * bool[] setter
	 */
	public static void SetBoolArray(string name, bool[] value)
	{
		if( PlayerPrefsX.SetBoolArray(name, value) == true )
		{
			PlayerPrefs.Save();
		}
	}


	/*
	 * SetStringArray
	 *
	 * string[] setter
	 */
	public static void SetStringArray(string name, string[] value)
	{
		if( PlayerPrefsX.SetStringArray(name, value) == true )
		{
			PlayerPrefs.Save();
		}
	}


	/*
	 * SetIntArray
	 *
	 * int[] setter
	 */
	public static void SetIntArray(string name, int[] value)
	{
		if( PlayerPrefsX.SetIntArray(name, value) == true )
		{
			PlayerPrefs.Save();
		}
	}

	/*********************************************************************************************
	 * wrapped instances										
	 */
	public static _PrefixVar<string> _PrefixVarString(string name)
	{
		// Each factory pairs a new _PrefixVar with the AEDatabase getter and setter for its type;
		// string, int, bool and float keep the default HasKey check.
		return new _PrefixVar<string>(name) {getValue = AEDatabase.GetString, setValue = AEDatabase.SetString};
	}

	public static _PrefixVar<string> _PrefixVarString(string name, string defaultValue)
	{
		return new _PrefixVar<string>(name, defaultValue) {getValue = AEDatabase.GetString, setValue = AEDatabase.SetString};
	}

	public static _PrefixVar<int> _PrefixVarInt(string name)
	{
		return new _PrefixVar<int>(name) {getValue = AEDatabase.GetInt, setValue = AEDatabase.SetInt};
	}

	public static _PrefixVar<int> _PrefixVarInt(string name, int defaultValue)
	{
		return new _PrefixVar<int>(name, defaultValue) {getValue = AEDatabase.GetInt, setValue = AEDatabase.SetInt};
	}

	public static _PrefixVar<bool> _PrefixVarBool(string name)
	{
		return new _PrefixVar<bool>(name) {getValue = AEDatabase.GetBool, setValue = AEDatabase.SetBool};
	}

	public static _PrefixVar<bool> _PrefixVarBool(string name, bool defaultValue)
	{
		return new _PrefixVar<bool>(name, defaultValue) {getValue = AEDatabase.GetBool, setValue = AEDatabase.SetBool};
	}

	public static _PrefixVar<float> _PrefixVarFloat(string name)
	{
		return new _PrefixVar<float>(name) {getValue = AEDatabase.GetFloat, setValue = AEDatabase.SetFloat};
	}

	public static _PrefixVar<float> _PrefixVarFloat(string name, float defaultValue)
	{
		return new _PrefixVar<float>(name,defaultValue) {getValue = AEDatabase.GetFloat, setValue = AEDatabase.SetFloat};
	}

	public static _PrefixVar<Vector3> _PrefixVarVector3(string name)
	{
		// Vector3 and Color swap in HasVector3 and HasColor because their data sits under suffixed
		// component keys, so HasKey on the prefixed name alone would report false.
		return new _PrefixVar<Vector3>(name) {getValue = AEDatabase.GetVector3, setValue = AEDatabase.SetVector3, hasValue = AEDatabase.HasVector3};
	}

	public static _PrefixVar<Vector3> _PrefixVarVector3(string name, Vector3 defaultValue)
	{
		return new _PrefixVar<Vector3>(name, defaultValue) {getValue = AEDatabase.GetVector3, setValue = AEDatabase.SetVector3, hasValue = AEDatabase.HasVector3};
	}

	public static _PrefixVar<Color> _PrefixVarColor(string name)
	{
		return new _PrefixVar<Color>(name) {getValue = AEDatabase.GetColor, setValue = AEDatabase.SetColor, hasValue = AEDatabase.HasColor};
	}

	public static _PrefixVar<Color> _PrefixVarColor(string name, Color defaultValue)
	{
		return new _PrefixVar<Color>(name, defaultValue) {getValue = AEDatabase.GetColor, setValue = AEDatabase.SetColor, hasValue = AEDatabase.HasColor};
	}

	/* ****************************************************************************
	 * Prefix variable holders
	 */
	public class _PrefixVar<T>
	{
		public	string					prefix{ get; private set; }
		public 	HasValue				hasValue	= AEDatabase.HasKey;
		/// <summary>
		/// Both delegates start null; the factory methods assign them, and an instance made
		/// directly with a constructor needs them set before the indexer is used.
		/// </summary>
		public 	GetValue 				getValue;
		public 	SetValue 				setValue;
		/// <summary>
		/// The one-argument constructor leaves this at default(T): null for string, 0, false,
		/// Vector3.zero, or a color with all channels 0.
		/// </summary>
		public 	T						defaultValue;


		// prefix everything
		public _PrefixVar(string p)
		{
			// The type name is part of the prefix, so the same name under different types never
			// shares keys; for int and "score" the prefix is "db-System.Int32-strscore".
			prefix = "db-" + (typeof(T)).ToString() + "-str" + p;
		}


		public _PrefixVar(string p, T defValue)
		{
			prefix = "db-" + (typeof(T)).ToString() + "-str" + p;
			defaultValue = defValue;
		}


		public bool Exists(string varName)
		{
			return hasValue(prefix + varName);
		}


		public T this[string varName] 
		{
			// Keys are the prefix plus varName with no separator, so with that prefix this["best"]
			// reads and writes "db-System.Int32-strscorebest" and returns defaultValue when it is
			// absent.
			get{ return getValue(prefix+varName, defaultValue); }
			set{ setValue(prefix+varName, value); } 
		}


		/// <summary>
		/// These signatures match GetString, GetInt and the other AEDatabase accessors, so their
		/// method groups convert directly in the factories.
		/// </summary>
		public delegate T GetValue(string name, T defaultValue);
		public delegate void SetValue(string name, T value);
		public delegate bool HasValue(string name);
	}
}
