/*
 * Caches PlayerPrefs values as strings in a dictionary in front of Unity's PlayerPrefs store. The
 * first read of a key goes to PlayerPrefs and fills the cache; later reads come only from the
 * cache. Typed getters parse the cached string and fall back to the caller's default. Typed
 * setters format the value with ToString and write through to the cache and to PlayerPrefs, saving
 * right away. Deletes clear both layers, so the cache cannot return a value that PlayerPrefs no
 * longer holds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
/// <summary>
/// PlayerPrefsWrapper
/// </summary>
public class PlayerPrefsWrapper
{
	/// <summary>
	/// Held while Set updates the cache and PlayerPrefs, so the two writes happen together.
	/// </summary>
	readonly object LOCK = new object();
	/// <summary>PlayerPrefs を安全に、かつ処理に合わせた型にして保管したもの</summary>
	private Dictionary<string, string> sDataMap_ = new Dictionary<String, string>();
	/// <summary>
	/// コンストラクタ
	/// </summary>
    public PlayerPrefsWrapper()
	{
	}
	/// <summary>
	/// 指定のキーで保存されたデータが存在するか.
	/// </summary>
	/// <param name="key"></param>
	/// <returns></returns>
    public bool HasKey(string key)
	{
		// Checks the cache first, and PlayerPrefs only on a cache miss.
		var result = MapHasKey(key);
		if(result == false){
			result = PlayerPrefs.HasKey(key);
		}
		return result;
	}
	/// <summary>
	/// 指定のキーで保存されたデータを削除する.
	/// </summary>
	/// <param name="key"></param>
    public void DeleteKey(string key)
	{
		if( null != sDataMap_ && MapHasKey(key) ){
			sDataMap_.Remove(key);
		}
	    if( PlayerPrefs.HasKey(key) ){
		    PlayerPrefs.DeleteKey(key);
	    }
	}
	/// <summary>
	/// 保存されたデータを全て削除する.
	/// </summary>
    public void DeletePrefs()
	{
		// Both layers must be cleared, or later reads would return cached values for deleted keys.
		sDataMap_.Clear();
		PlayerPrefs.DeleteAll();
	}
	/// <summary>
	/// 保管データ文字列読み出し
	/// </summary>
    string GetString(string key)
	{
		return Get(key);
	}
	/// <summary>
	/// 保管されているか
	/// </summary>
	bool MapHasKey(string key)
	{
 		return sDataMap_.ContainsKey(key);
	}
	/// <summary>
	/// 保管データ整数読み出し
	/// </summary>
    int GetInt(string key, int defaultVal)
	{
	    int result;
	    var tmp = Get(key);
		// Gives the default for anything that is not a valid int. For example, "12" gives 12,
		// while "", "abc" or "99999999999" (out of int range) give defaultVal.
		if( int.TryParse(tmp, out result) == false ){	// 範囲エラー等になったときは初期化
			result = defaultVal;
		}
		return result;
	}
	/// <summary>
	/// 保管データ整数読み出し
	/// </summary>
    long GetLong(string key, long defaultVal)
	{
	    long result;
	    var tmp = Get(key);
		if( long.TryParse(tmp, out result) == false ){	// 範囲エラー等になったときは初期化
			result = defaultVal;
		}
		return result;
	}
	/// <summary>
	/// 保管データBool型読み出し
	/// </summary>
    bool GetBool(string key, bool defaultVal)
	{
		bool result;
	    var tmp = Get(key);
		if( bool.TryParse(tmp, out result) == false ){	// 範囲エラー等になったときは初期化
			result = defaultVal;
		}
		return result;
	}
	/// <summary>
	/// 保管データ浮動小数点型読み出し
	/// </summary>
    float GetFloat(string key, float defaultVal)
	{
		float result;
	    var tmp = Get(key);
		if(float.TryParse(tmp, out result) == false){	// 範囲エラー等になったときは初期化
			result = defaultVal;
		}
		return result;
	}
	/// <summary>
	/// 保管データ浮動小数点型読み出し
	/// </summary>
    double GetDouble(string key, double defaultVal)
	{
		double result;
	    var tmp = Get(key);
		if(double.TryParse(tmp, out result) == false){	// 範囲エラー等になったときは初期化
			result = defaultVal;
		}
		return result;
	}
	/// <summary>
	/// データ参照
	/// </summary>
	private string Get(string key)
	{
		string strTmp = string.Empty;
		// On a miss, reads PlayerPrefs with an empty-string default and caches the result, so
		// later reads of this key never touch PlayerPrefs.
		if( null != sDataMap_ && sDataMap_.TryGetValue(key, out strTmp) == false ){
			strTmp = PlayerPrefs.GetString(key, string.Empty);
			sDataMap_.Add(key, strTmp);
		}
		return strTmp;
	}
	/// <summary>
	/// 保管データ文字列設定
	/// </summary>
	private void SetString(string key, string param)
	{
	    Set(key, param);
	}
	/// <summary>
	/// 保管データBool型設定
	/// </summary>
	private void SetBool(string key, bool param)
	{
	    Set(key, param.ToString());
	}
	/// <summary>
	/// 保管データ整数設定
	/// </summary>
	private void SetInt(string key, int param)
	{
		Set(key, param.ToString());
	}
	/// <summary>
	/// 保管データ整数設定
	/// </summary>
	private void SetLong(string key, long param)
	{
		Set(key, param.ToString());
	}
	/// <summary>
	/// 保管データ浮動小数点型設定
	/// </summary>
	private void SetFloat(string key, float param)
	{
        Set(key, param.ToString());
	}
	/// <summary>
	/// 保管データ浮動小数点型設定
	/// </summary>
	private void SetDouble(string key, double param)
	{
        Set(key, param.ToString());
	}
	/// <summary>
	/// データ セット
	/// </summary>
	private void Set(string key, string val)
	{
		var tmp = string.Empty;
		// A key not yet in the cache is compared with what PlayerPrefs holds, or an empty string.
		if( sDataMap_.TryGetValue(key, out tmp) == false ){
			tmp = PlayerPrefs.GetString(key, string.Empty);
		}
		// Writes only when the value differs from the cached one. This avoids a disk save for
		// unchanged values, since every real change calls PlayerPrefs.Save at once.
		if (val != tmp) {
			lock (LOCK) {
				sDataMap_[key] = val;
				PlayerPrefs.SetString (key, val);
                PlayerPrefs.Save();
			}
		}
	}
}
