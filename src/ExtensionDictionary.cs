/*
 * Reads typed values out of nested string-keyed tables, where a dotted key such as "a.b" walks one
 * table level per segment. GetNestValue does the walk, and every typed getter reads through it,
 * converts the raw value, and falls back to a default when the key is missing or the value will
 * not convert. Each getter has a one-argument form that supplies a zero-like default and a form
 * that takes the default from the caller. Lookup and conversion failures are logged as warnings,
 * not thrown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class ExtensionDictionary
{
	/// <summary>
	/// Non-string keys skip the walk and use a direct lookup. For "a.b", the loop fetches "a",
	/// casts it to a table of the same value type, then reads "b" there. A missing or non-table
	/// step logs a warning and yields default(tvalue).
	/// </summary>
	public static tvalue GetNestValue<tkey, tvalue>( this Dictionary<tkey, tvalue> dictionary, tkey key ) {
		if (typeof(tkey) != typeof(string)) {
			return dictionary.GetValue(key);
		}
		tvalue value = default(tvalue);
		// A key without dots gives one segment, so it reads the top level only.
		var keys = (key as string).Split('.');
		var dict = dictionary as Dictionary<string, tvalue>;
		for (int i=0;i<keys.Length;++i) {
			var k = keys[i];
			if (i==keys.Length-1) {
				if (dict!=null) {
					if (dict.ContainsKey(k)) {
						value = dict.GetValue(k);
					}
					else {
						Debug.LogWarning("not contains key in dictionary: "+key);
					}
				}
				break;
			}
			if (dict != null && dict.ContainsKey(k)) {
				// When tvalue is object, an inner Dictionary<string, object> passes this cast. Any
				// other value makes dict null, and the next segment then reports the key as
				// missing.
				dict = dict.GetValue(k) as Dictionary<string, tvalue>;
			}
			else {
				Debug.LogWarning("not contains key in dictionary: "+key);
				break;
			}
		}
		return value;
	}
	
	/// <summary>
	/// TryGetValue leaves default(tvalue) in place when the key is absent, so a missing key returns
	/// null or zero instead of throwing.
	/// </summary>
	public static tvalue GetValue<tkey, tvalue>( this Dictionary<tkey, tvalue> dictionary, tkey key ) {
        tvalue value = default(tvalue);
		dictionary.TryGetValue(key, out value);
        return value;
    }

    public static string GetStr<tkey, tvalue>( this Dictionary<tkey, tvalue> dictionary, tkey key ) {
        try
        {
            return dictionary.GetStr(key, string.Empty);
        }
        catch (Exception)
        {
            // Any exception from the lookup is rethrown with the key in the message. A missing key
            // itself yields an empty string, not an exception.
            throw new Exception("Value not found. (key=" + key + ")");
        }
    }
	
    public static string GetStr<tkey, tvalue>( this Dictionary<tkey, tvalue> dictionary, tkey key, string defaultValue ) {
        // The as cast turns a non-string value into null, so that value also gets the default.
        var value = dictionary.GetNestValue(key) as string;
        if (value == null) value = defaultValue;
        return value;
    }

    public static int GetInt<tkey, tvalue>( this Dictionary<tkey, tvalue> dictionary, tkey key ) {
        try
        {
            return dictionary.GetInt(key, 0);
        }
        catch (Exception)
        {
            throw new Exception("Value not found. (key=" + key + ")");
        }
    }
    public static int GetInt<tkey, tvalue>( this Dictionary<tkey, tvalue> dictionary, tkey key, int defaultValue ) {
        var value = dictionary.GetNestValue(key);
        var result = defaultValue;
        try {
        // Convert.ToInt32 accepts numbers and numeric text. A stored "12" gives 12, while "abc"
        // throws, is logged, and leaves the default.
        if (value != null) result = Convert.ToInt32(value);
        } catch (Exception e) { Debug.LogWarning("key: "+key+" "+e); }
        return result;
    }

    public static long GetLong<tkey, tvalue>( this Dictionary<tkey, tvalue> dictionary, tkey key ) {
        try
        {
            return dictionary.GetLong(key, 0L);
        }
        catch (Exception)
        {
            throw new Exception("Value not found. (key=" + key + ")");
        }
    }
    public static long GetLong<tkey, tvalue>( this Dictionary<tkey, tvalue> dictionary, tkey key, long defaultValue ) {
        var value = dictionary.GetNestValue(key);
        var result = defaultValue;
        try {
        if (value != null) result = Convert.ToInt64(value);
        } catch (Exception e) { Debug.LogWarning("key: "+key+" "+e); }
        return result;
    }

    public static float GetFloat<tkey, tvalue>( this Dictionary<tkey, tvalue> dictionary, tkey key ) {
	    try
		{
			return dictionary.GetFloat(key, 0f);
		}
		catch (Exception)
		{
			throw new Exception("Value not found. (key=" + key + ")");
		}
	}
	public static float GetFloat<tkey, tvalue>( this Dictionary<tkey, tvalue> dictionary, tkey key, float defaultValue ) {
	    var value = dictionary.GetNestValue(key);
        var result = defaultValue;
        try {
        if (value != null) result = Convert.ToSingle(value);
        } catch (Exception e) { Debug.LogWarning(e); }
        return result;
	}
	
	public static double GetDouble<tkey, tvalue>( this Dictionary<tkey, tvalue> dictionary, tkey key ) {
	    try
		{
			return dictionary.GetDouble(key, 0d);
		}
		catch (Exception)
		{
			throw new Exception("Value not found. (key=" + key + ")");
		}
	}
	public static double GetDouble<tkey, tvalue>( this Dictionary<tkey, tvalue> dictionary, tkey key, double defaultValue ) {
	    var value = dictionary.GetNestValue(key);
        var result = defaultValue;
        try {
        if (value != null) result = Convert.ToDouble(value);
        } catch (Exception e) { Debug.LogWarning(e); }
        return result;
	}

    public static bool GetBool<tkey, tvalue>( this Dictionary<tkey, tvalue> dictionary, tkey key ) {
	    try
		{
			return dictionary.GetBool(key, false);
		}
		catch (Exception)
		{
			throw new Exception("Value not found. (key=" + key + ")");
		}
	}
    public static bool GetBool<tkey, tvalue>( this Dictionary<tkey, tvalue> dictionary, tkey key, bool defaultValue ) {
        // The value is read as an int with -1 as the absent marker. A stored 1 or true gives true,
        // and any other int gives false. A missing value, a non-numeric value or a stored -1 gives
        // the default.
        var value = dictionary.GetInt(key, -1);
        var result = defaultValue;
        if (value != -1) result = value == 1;
        return result;
    }

    public static DateTime GetDateTime<tkey, tvalue>( this Dictionary<tkey, tvalue> dictionary, tkey key ) {
    	try
        {
            return dictionary.GetDateTime(key, DateTime.MinValue);
        }
        catch (Exception)
        {
            throw new Exception("Value not found. (key=" + key + ")");
        }
    }
    public static DateTime GetDateTime<tkey, tvalue>( this Dictionary<tkey, tvalue> dictionary, tkey key, DateTime defaultValue ) {
        // Only string values are parsed; a stored non-string value is treated as missing and keeps
        // the default.
        var value = dictionary.GetStr(key, null);
        var result = defaultValue;
        try {
        if (value != null) result = DateTime.Parse(value);
        } catch (Exception e) { Debug.LogWarning("value: "+value+e); }
        return result;
    }

    public static List<Dictionary<string, object>> GetList<tkey, tvalue>( this Dictionary<tkey, tvalue> dictionary, tkey key) {
        var value = dictionary.GetNestValue(key);
        var list = value as List<object>;
        var result = new List<Dictionary<string, object>>();
        // Elements that are not tables become null entries. A missing key or a non-list value
        // gives an empty list, not null.
        if (list!=null) result = list.ConvertAll<Dictionary<string, object>>(item => item as Dictionary<string, object>);
        return result;
    }

    public static Dictionary<string, object> GetDictionary<tkey, tvalue>( this Dictionary<tkey, tvalue> dictionary, tkey key) {
        var value = dictionary.GetNestValue(key);
        // Returns null when the key is missing or holds something other than Dictionary<string,
        // object>.
        var result = value as Dictionary<string, object>;
        return result;
    }

	public static void Dump<tkey, tvalue>( this Dictionary<tkey, tvalue> dictionary ) {
		// Logs one key:value line per entry, with each value shown through its ToString.
		foreach (var keyval in dictionary) {
			Debug.Log(keyval.Key+":"+keyval.Value);
		}
	}
}
