/*
 * Reads values by key from a string-keyed dictionary, or from a Hashtable copied into one. A
 * missing key gives the type's default. The numeric and bool getters first turn the value into a
 * string and return 0 or false when that string is empty, which covers a missing key, a null value
 * and an empty string. Otherwise they use Convert, so "42" and a boxed 42 both give 42. Get<T>
 * uses a plain cast, so a value of another type throws InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.Collections; // for hashtable

public class DictionaryAccessor
{
    private Dictionary<string, object> dict_;

    public DictionaryAccessor(Dictionary<string, object> dict) {
        dict_ = dict;
    }
    public DictionaryAccessor(Hashtable hash) {
        dict_ = HashtableToDictionary(hash);
    }
    public DictionaryAccessor() {
        // dict_ stays null until the Dictionary property is set, and every read fails until then.
        dict_ = null;
    }

    public bool HasKey(string key) {
        return dict_.ContainsKey(key);
    }

    public T Get<T>(string key) {

        // キーが存在しない場合は既定値を返す
        if (!HasKey(key)) {
           return default(T);
        }

        // This is an unboxing cast, so a boxed long read through Get<int> throws. GetInt uses
        // Convert instead.
        return (T)dict_[key];
    }

    public int GetInt(string key) {
        return (GetString(key).Length > 0) ? Convert.ToInt32(Get<object>(key)) : 0;
    }
    public long GetLong(string key) {
        return (GetString(key).Length > 0) ? Convert.ToInt64(Get<object>(key)) : 0L;
    }
    public float GetFloat(string key) {
        return (GetString(key).Length > 0) ? Convert.ToSingle(Get<object>(key), System.Globalization.CultureInfo.InvariantCulture) : 0;
    }
    public double GetDouble(string key) {
        return (GetString(key).Length > 0) ? Convert.ToDouble(Get<object>(key), System.Globalization.CultureInfo.InvariantCulture) : 0;
    }
    public string GetString(string key) {
        // Convert.ToString returns an empty string for null, which is why a missing key reads as
        // "".
        return Convert.ToString(Get<object>(key));
    }
    public bool GetBool(string key) {
        // Convert.ToBoolean accepts "true" or "False", but a string such as "1" throws
        // FormatException.
        return (GetString(key).Length > 0) ? Convert.ToBoolean(Get<object>(key)) : false;
    }
    public List<T> GetList<T>(string key) {
        return Get<List<T>>(key);
    }
    public List<object> GetList(string key) {
        return Get<List<object>>(key);
    }
    public Dictionary<S, T> GetDictionary<S,T>(string key) {
        return Get<Dictionary<S, T>>(key);
    }
    public Dictionary<string,object> GetDictionary(string key) {
        return GetDictionary<string, object>(key);
    }

    public Dictionary<string, object> Dictionary {
        get { return dict_; }
        set { dict_ = value; }
    }

    static private Dictionary<string, object> HashtableToDictionary(Hashtable hash) {
        var dict = new Dictionary<string, object>();
        foreach (DictionaryEntry param in hash) {
            // Keys are turned into strings, so an int key 1 and a string key "1" collide, and Add
            // then throws ArgumentException.
            dict.Add(param.Key.ToString(), param.Value); 
        }
        return dict;
    }
}
