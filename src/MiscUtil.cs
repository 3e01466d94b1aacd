/*
 * Gathers transform helpers, hashing, casting and date-time conversion. MiscUtil mostly forwards:
 * its hash calls go to HashUtil and its time calls to CastUtil, which forwards in turn to
 * DateTimeUtil, where the epoch and the conversions live. Hashes come back as lowercase hex text
 * of the digest of the UTF-8 bytes, and times are counted in whole seconds from EPOCH.
 */
#region System assemblies

using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

#endregion System assemblies

#region UnityEngine assemblies

using UnityEngine;

#endregion UnityEngine assemblies

public static class MiscUtil
{
#region Unity3D Component Control
	public static void SetResetTransformParent( Transform own, Transform parent ) {
		var trans = own;
		// The local values are reset after parenting, so the child ends at the parent's origin
		// with no rotation and unit scale, whatever it had before.
		trans.SetParent( parent );
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = Vector3.one;
	}
	
    public static void SetRecursiveComponentDelegate< T >( Transform trans, Action< T > func, bool includeInactive = false )
        where T : Component
    {
        // GetComponentsInChildren also returns components on trans itself. Inactive objects are
        // included only when includeInactive is true.
        var list = trans.GetComponentsInChildren<T>(includeInactive);
        foreach (var item in list)
        {
            func(item);
        }
    }

    public static void SetTransformRecursiveDelegate( Transform trans, Action< Transform > func, bool includeInactive = false )
    {
        SetRecursiveComponentDelegate<Transform>(trans, func, includeInactive);
    }

    public static void SetMonoBehaviourRecursiveDelegate( Transform trans, Action< MonoBehaviour > func, bool includeInactive = false )
    {
        SetRecursiveComponentDelegate<MonoBehaviour>(trans, func, includeInactive);
    }
#endregion Unity3D Component Control

    public static Dictionary<string, object> SimpleCSVtoDictionary(string csvText, bool bCast = false, string NumberingKey = "")
    {
        // Passes false as the last argument to CsvToDictionary.Parse.
        return CsvToDictionary.Parse(csvText, bCast, NumberingKey, false);
    }

    public static int CalcLocalTime( string sdate )
    {
        return CastUtil.CalcLocalTimeToSecond(sdate);
    }

    public static DateTime EPOCH{ get { return CastUtil.EPOCH; } }
    public static string Md5Sum( string strToEncrypt )
    {
        return HashUtil.Md5Sum(strToEncrypt);
    }
    public static string Sha256Sum( string strToEncrypt )
    {
        return HashUtil.Sha256Sum(strToEncrypt);
    }

}

public static class HashUtil
{
    public static string ChangeByteData(string str)
    {
        var bytes = System.Text.Encoding.UTF8.GetBytes(str);
        // Gives uppercase hex pairs joined by dashes, so "AB" becomes "41-42".
        return BitConverter.ToString(bytes);        
    }
    
    public static string HashSum( System.Security.Cryptography.HashAlgorithm hash, string strToEncrypt )
    {
        var objUTF8 = new UTF8Encoding();
        var bytes = objUTF8.GetBytes( strToEncrypt );
        var hashBytes = hash.ComputeHash( bytes );

        string result = String.Empty;
        for (int i=0;i<hashBytes.Length;++i) {
            // Each byte becomes two lowercase hex digits, so 10 becomes "0a". Convert.ToString
            // drops the leading zero, and PadLeft restores it.
            result+=Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
        // MD5 output already has 32 digits and SHA-256 output has 64, so this padding leaves both
        // unchanged.
        return result.PadLeft(32, '0');
    }

    public static string Md5Sum( string strToEncrypt )
    {
        using var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        return HashSum( md5, strToEncrypt );
    }

    public static string Sha256Sum( string strToEncrypt )
    {
        using var sha256 = new System.Security.Cryptography.SHA256Managed();
        return HashSum( sha256, strToEncrypt );
    }
}
public static class CastUtil
{
    public static bool TryCast<T>( this object obj, out T result)
    {
        // The is test does no conversion, so a boxed int fails TryCast<long>, and result gets
        // default(T).
        var ret = (obj is T); 
        if (ret) {
        	result = (T) obj; 
        }
        else {
        	result = default(T);
        }
        return ret;
    }

    public static float GetFloat (object obj)
    {
        // Unlike TryCast, the Convert methods do convert: numeric text parses, null gives zero,
        // and bad text throws.
        return Convert.ToSingle(obj);
    }

    public static double GetDouble (object obj)
    {
        return Convert.ToDouble(obj);
    }

    public static int GetInt (object obj)
    {
        return Convert.ToInt32(obj);
    }

    public static int GetIntN (object obj, int fromBase)
    {
        // The value goes through text first, so ("ff", 16) gives 255.
        return Convert.ToInt32(GetString(obj), fromBase);
    }

    public static long GetLong (object obj)
    {
        return Convert.ToInt64(obj);
    }

    public static string GetString (object obj)
    {
        return Convert.ToString(obj);
    }

    public static bool GetBool (object obj)
    {
        return Convert.ToBoolean(obj);
    }

    public static T Get <T> (object obj) {
        // Throws InvalidCastException when obj is not a T; unboxing needs the exact type.
        return (T) obj;
    }

	// 端末のローカルタイム
	public static int CalcLocalTimeToSecond(string sdate)
	{
		return DateTimeUtil.CalcLocalTimeToSecond(sdate);
	}	

	public static string CalcSecondToLocalTime(int sec, string format = "yyyy/MM/dd HH:mm:ss")
	{
		return DateTimeUtil.CalcSecondToLocalTime(sec, format);
	}

	public static string CalcSecondToTime(int sec, string format = "yyyy/MM/dd HH:mm:ss")
	{
		return DateTimeUtil.CalcSecondToTime(sec, format);
	}

	public static DateTime EPOCH{ get { return DateTimeUtil.EPOCH; } }
	public static string TimeFormat { get { return DateTimeUtil.TimeFormat; } }
	public static string GetTimeZoneToOffset(string tzkey) { return DateTimeUtil.GetTimeZoneToOffset(tzkey); }
}

public static class DateTimeUtil
{
	/// <summary>
	/// Unix epoch in UTC. All second counts here are offsets from it.
	/// </summary>
	static readonly DateTime EPOCH_g = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    public const string TimeFormat_g = "yyyy/MM/dd HH:mm:ss";
	
	/// <summary>
	/// Maps time-zone abbreviations to offset text. Lookups are case-sensitive.
	/// </summary>
	static readonly Dictionary<string, string> _timeZones = new Dictionary<string, string> {
		{ "ACDT", "+1030" },
		{ "ACST", "+0930" },
		{ "ADT", "-0300" },
		{ "AEDT", "+1100" },
		{ "AEST", "+1000" },
		{ "AHDT", "-0900" },
		{ "AHST", "-1000" },
		{ "AST", "-0400" },
		{ "AT", "-0200" },
		{ "AWDT", "+0900" },
		{ "AWST", "+0800" },
		{ "BAT", "+0300" },
		{ "BDST", "+0200" },
		{ "BET", "-1100" },
		{ "BST", "-0300" },
		{ "BT", "+0300" },
		{ "BZT2", "-0300" },
		{ "CADT", "+1030" },
		{ "CAST", "+0930" },
		{ "CAT", "-1000" },
		{ "CCT", "+0800" },
		{ "CDT", "-0500" },
		{ "CED", "+0200" },
		{ "CET", "+0100" },
		{ "CEST", "+0200" },
		{ "CST", "-0600" },
		{ "EAST", "+1000" },
		{ "EDT", "-0400" },
		{ "EED", "+0300" },
		{ "EET", "+0200" },
		{ "EEST", "+0300" },
		{ "EST", "-0500" },
		{ "FST", "+0200" },
		{ "FWT", "+0100" },
		{ "GMT", "GMT" },
		{ "GST", "+1000" },
		{ "HDT", "-0900" },
		{ "HST", "-1000" },
		{ "IDLE", "+1200" },
		{ "IDLW", "-1200" },
		{ "IST", "+0530" },
		{ "IT", "+0330" },
		{ "JST", "+0900" },
		{ "JT", "+0700" },
		{ "MDT", "-0600" },
		{ "MED", "+0200" },
		{ "MET", "+0100" },
		{ "MEST", "+0200" },
		{ "MEWT", "+0100" },
		{ "MST", "-0700" },
		{ "MT", "+0800" },
		{ "NDT", "-0230" },
		{ "NFT", "-0330" },
		{ "NT", "-1100" },
		{ "NST", "+0630" },
		{ "NZ", "+1100" },
		{ "NZST", "+1200" },
		{ "NZDT", "+1300" },
		{ "NZT", "+1200" },
		{ "PDT", "-0700" },
		{ "PST", "-0800" },
		{ "ROK", "+0900" },
		{ "SAD", "+1000" },
		{ "SAST", "+0900" },
		{ "SAT", "+0900" },
		{ "SDT", "+1000" },
		{ "SST", "+0200" },
		{ "SWT", "+0100" },
		{ "USZ3", "+0400" },
		{ "USZ4", "+0500" },
		{ "USZ5", "+0600" },
		{ "USZ6", "+0700" },
		{ "UT", "-0000" },
		{ "UTC", "-0000" },
		{ "UZ10", "+1100" },
		{ "WAT", "-0100" },
		{ "WET", "-0000" },
		{ "WST", "+0800" },
		{ "YDT", "-0800" },
		{ "YST", "-0900" },
		{ "ZP4", "+0400" },
		{ "ZP5", "+0500" },
		{ "ZP6", "+0600" }
	};

	// 端末のローカルタイム
	public static int CalcLocalTimeToSecond(string sdate)
	{
		// DateTime subtraction ignores Kind, so the parsed wall-clock text is counted as if it
		// were UTC. Text one minute after EPOCH gives 60.
		var ts = System.DateTime.Parse(sdate) - EPOCH;
		// Convert.ToInt64 rounds fractional seconds to the nearest whole number.
		long res = System.Convert.ToInt64(ts.TotalSeconds);
		return (int)res;
	}

	public static string CalcSecondToLocalTime(int sec, string format = "yyyy/MM/dd HH:mm:ss")
	{
		// Gives the same result as CalcSecondToTime shifted by a fixed nine hours, whatever the
		// device's own time zone.
		var dt = EPOCH_g.AddHours(9).AddSeconds(sec);
		return dt.ToString(format);
	}

	public static string CalcSecondToTime(int sec, string format = "yyyy/MM/dd HH:mm:ss")
	{
		var dt = EPOCH_g.AddSeconds(sec);
		// In the default format, '/' and ':' are the culture's date and time separators, so the
		// output text can vary with the device culture.
		return dt.ToString(format);
	}

	public static DateTime EPOCH{ get { return EPOCH_g; } }
	public static string TimeFormat { get { return TimeFormat_g; } }
	/// <summary>
	/// Unknown abbreviations fall back to the UTC entry instead of failing.
	/// </summary>
	public static string GetTimeZoneToOffset(string tzkey) { return _timeZones.ContainsKey(tzkey) ? _timeZones[tzkey] : _timeZones["UTC"]; }
}
