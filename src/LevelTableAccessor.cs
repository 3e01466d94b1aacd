/*
 * Reads the level CSV table and returns typed rows, either by id or by the row whose bottom-upper
 * range contains an experience value. Rows are built on first request and kept in cache_, while
 * currentKey_ and currentData_ remember the last row returned. An absent id yields a shared
 * placeholder row whose numbers are zero and whose id is UnDefineCode.
 */
using System.Collections.Generic;

public class LevelTableAccessor : TableAccessor
{
  public class Data : LineData
  {
    public const string idKey_g = "id";
    public const string bottomKey_g = "bottom";
    public const string upperKey_g = "upper";
    public const string deltaKey_g = "delta";
    public const string betKey_g = "bet";
    public const string bonusKey_g = "bonus";

    public static readonly Dictionary<string, object> undefData_g
      = new Dictionary<string, object>() {
      {idKey_g, UnDefineCode},
      {bottomKey_g, 0},
      {upperKey_g, 0},
      {deltaKey_g, 0},
      {betKey_g, 0},
      {bonusKey_g, 0}
    };


    public Data()
    {
    }

    public int Id
    {
      get { return accessor_.GetInt(idKey_g); }
    }

    public int Bottom
    {
      get { return accessor_.GetInt(bottomKey_g); }
    }

    public int Upper
    {
      get { return accessor_.GetInt(upperKey_g); }
    }

    public int Delta
    {
      get { return accessor_.GetInt(deltaKey_g); }
    }

    public int Bet
    {
      get { return accessor_.GetInt(betKey_g); }
    }

    public int Bonus
    {
      get { return accessor_.GetInt(bonusKey_g); }
    }
  }

  private const string fileName_g = "level";

  private int currentKey_;
  private Data currentData_;

  private Dictionary<int, Data> cache_;

  /// <summary>
  /// The placeholder is static, so it is built by the first instance and shared by all later ones;
  /// Setup then loads the level file.
  /// </summary>
  public LevelTableAccessor()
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

  ~LevelTableAccessor()
  {
  }

  private static Data UnDefineData_g = null;

  /// <summary>
  /// Scans rows in the dictionary's key order and returns the first whose inclusive range holds
  /// exp: bottom 100 and upper 199 match both exp 150 and exp 199. With no match it returns the
  /// placeholder. Each lookup goes through GetData, so the last-row memo ends on the last row
  /// checked.
  /// </summary>
  public Data GetDataFromExp(int exp)
  {
    Data data = UnDefineData_g;
    foreach (var key in Dictionary.Keys)
    {
      int id = CastUtil.GetInt(key);
      Data rowData = GetData(id);
      if (rowData.Bottom <= exp && exp <= rowData.Upper)
      {
        data = rowData;
        break;
      }
    }

    return data;
  }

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
