/*
 * Reads the yaku CSV table of hand types and returns typed rows by id. Each row has a name,
 * priority, point value, royal, straight and flush flags, pair and kind counts, and experience.
 * Lookup uses a last-row memo, a per-instance cache and a static placeholder row.
 */
using System.Collections.Generic;
using System.Text;

public class YakuTableAccessor : TableAccessor
{
  public class Data : LineData
  {
    public const string idKey_g = "id";
    public const string yakuKey_g = "yaku";
    public const string prioKey_g = "prio";
    public const string pointKey_g = "point";
    public const string royalKey_g = "royal";
    public const string straightKey_g = "straight";
    public const string flushKey_g = "flush";
    public const string numberOfPairKey_g = "npair";
    public const string numberOfKindKey_g = "nkind";
    public const string expKey_g = "exp";

    /// <summary>
    /// Placeholder for unknown ids: priority -1, name Undefine, and zero points and experience.
    /// </summary>
    public static readonly Dictionary<string, object> undefData_g
      = new Dictionary<string, object>() {
      {idKey_g, UnDefineCode},
      {yakuKey_g, "Undefine"},
      {prioKey_g, -1},
      {pointKey_g, 0},
      {royalKey_g, false},
      {straightKey_g, false},
      {flushKey_g, false},
      {numberOfPairKey_g, 0},
      {numberOfKindKey_g, 0},
      {expKey_g, 0},
    };

    public Data()
    {
    }

    public int Id
    {
      get { return accessor_.GetInt(idKey_g); }
    }

    public string Yaku
    {
      get { return accessor_.GetString(yakuKey_g); }
    }

    public int Prio
    {
      get { return accessor_.GetInt(prioKey_g); }
    }

    public int Point
    {
      get { return accessor_.GetInt(pointKey_g); }
    }

    /// <summary>
    /// Stored as an integer flag; any nonzero value is true.
    /// </summary>
    public bool IsRoyal
    {
      get { return accessor_.GetInt(royalKey_g) == 0 ? false : true; }
    }

    public bool IsStraight
    {
      get { return accessor_.GetInt(straightKey_g) == 0 ? false : true; }
    }

    public bool IsFlush
    {
      get { return accessor_.GetInt(flushKey_g) == 0 ? false : true; }
    }

    public int NumberOfPair
    {
      get { return accessor_.GetInt(numberOfPairKey_g); }
    }

    public int NumberOfKind
    {
      get { return accessor_.GetInt(numberOfKindKey_g); }
    }

    public int Exp
    {
      get { return accessor_.GetInt(expKey_g); }
    }
  }

  /// <summary>
  /// Numbering starts at 1, so ROYAL_STRAIGHT_FLUSH is 1, HIGHT_PAIR is 10 and NUM is 11; there is
  /// no zero member.
  /// </summary>
  public enum E_YAKU
  {
    ROYAL_STRAIGHT_FLUSH = 1,
    FIVE_CARD,
    STRAIGHT_FLUSH,
    FOUR_CARD,
    FULL_HOUSE,
    FLUSH,
    STRAIGHT,
    THREE_CARD,
    TWO_PAIR,
    HIGHT_PAIR,

    NUM
  };

  private const string fileName_g = "yaku";

  private int currentKey_;
  private Data currentData_;

  private Dictionary<int, Data> cache_;

  /// <summary>
  /// The placeholder is static and built only by the first constructor call; later instances reuse
  /// it.
  /// </summary>
  public YakuTableAccessor()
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

  ~YakuTableAccessor()
  {
  }

  private static Data UnDefineData_g = null;

  /// <summary>
  /// A repeat of the last code returns at once; otherwise the row comes from cache_, or from
  /// CSVDictionary under the code's string form, where it is wrapped and cached. Missing codes log
  /// an error and return the placeholder, and the memo key becomes UnDefineCode, so asking for
  /// UnDefineCode next returns the placeholder without a lookup.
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
