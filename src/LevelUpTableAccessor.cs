/*
 * Reads the levelup CSV table and returns typed rows by id, exposing the poker and dup values of
 * each row. Lookup uses a single-row memo, a per-instance cache filled on first access, and a
 * shared placeholder row for unknown ids.
 */
using System.Collections.Generic;

public class LevelUpTableAccessor : TableAccessor
{
  public class Data : LineData
  {
    public const string idKey_g = "id";
    public const string pokerKey_g = "poker";
    public const string dupKey_g = "dup";

    public static readonly Dictionary<string, object> undefData_g
      = new Dictionary<string, object>() {
      {idKey_g, UnDefineCode},
      {pokerKey_g, 0},
      {dupKey_g, 0}
    };

    public Data()
    {
    }

    public int Id
    {
      get { return accessor_.GetInt(idKey_g); }
    }

    public int Poker
    {
      get { return accessor_.GetInt(pokerKey_g); }
    }

    public int Dup
    {
      get { return accessor_.GetInt(dupKey_g); }
    }
  }

  private const string fileName_g = "levelup";

  private int currentKey_;
  private Data currentData_;

  private Dictionary<int, Data> cache_;

  public LevelUpTableAccessor()
  {
    if (UnDefineData_g == null)
    {
      UnDefineData_g = new Data();
      UnDefineData_g.Setup(Data.undefData_g);
    }
    currentKey_ = LineData.UnDefineCode;
    currentData_ = UnDefineData_g;
    cache_ = new Dictionary<int, Data>();

    Setup(fileName_g);
  }

  ~LevelUpTableAccessor()
  {
  }

  private static Data UnDefineData_g = null;

  /// <summary>
  /// Repeating the last code returns the memo without a lookup; otherwise the cache is tried, then
  /// the CSV row, which is wrapped and cached. An unknown code logs an error and resets the memo to
  /// UnDefineCode, so the placeholder is returned.
  /// </summary>
  public Data GetData(int code)
  {
    if (currentKey_ != code)
    {
      if (cache_.ContainsKey(code))
      {
        currentData_ = cache_[code];
        currentKey_ = code;
      }
      else if (IsContainsKey(code))
      {
        string key = code.ToString();

        currentData_ = new Data();
        currentData_.Setup(CSVDictionary[key] as Dictionary<string, object>);
        currentKey_ = code;

        cache_.Add(code, currentData_);
      }
      else
      {
        currentData_ = UnDefineData_g;
        currentKey_ = LineData.UnDefineCode;
        UnityEngine.Debug.LogError("Not Found Id : " + code);
      }
    }
    return currentData_;
  }

  public bool IsContainsKey(int id)
  {
    return CSVDictionary.ContainsKey(id.ToString());
  }

  public Dictionary<string, object> Dictionary
  {
    get { return CSVDictionary; }
  }
}
