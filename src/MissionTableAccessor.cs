/*
 * Reads the mission CSV table and returns typed rows by id: each row has a name, coin, win and
 * double-up counts, five hand-type flags and a reward. Rows are cached per instance after first
 * access, the last row is memoised, and unknown ids give a shared placeholder. E_MISSION lists the
 * mission identifiers.
 */
using System.Collections.Generic;
using System.Text;

public class MissionTableAccessor : TableAccessor
{
  public class Data : LineData
  {
    public const string idKey_g = "id";
    public const string nameKey_g = "name";
    public const string coinKey_g = "coin";
    public const string winKey_g = "win";
    public const string dupKey_g = "double_up";
    public const string rsfKey_g = "r_straight_flush";
    public const string fiveCardKey_g = "five_card";
    public const string sfKey_g = "straight_flush";
    public const string fourCardKey_g = "four_card";
    public const string fullHouseKey_g = "full_house";
    public const string rewardKey_g = "reward";

    /// <summary>
    /// Placeholder row for unknown ids: counts and reward are -1 rather than 0, and the name reads
    /// Undefine.
    /// </summary>
    public static readonly Dictionary<string, object> undefData_g
      = new Dictionary<string, object>() {
      {idKey_g, UnDefineCode},
      {nameKey_g, "Undefine"},
      {coinKey_g, -1},
      {winKey_g, -1},
      {dupKey_g, -1},
      {rsfKey_g, false},
      {fiveCardKey_g, false},
      {sfKey_g, false},
      {fourCardKey_g, false},
      {fullHouseKey_g, false},
      {rewardKey_g, -1},
    };

    public Data()
    {
    }

    public int Id
    {
      get { return accessor_.GetInt(idKey_g); }
    }

    public string Name
    {
      get { return accessor_.GetString(nameKey_g); }
    }

    public int CoinCount
    {
      get { return accessor_.GetInt(coinKey_g); }
    }

    public int WinCount
    {
      get { return accessor_.GetInt(winKey_g); }
    }

    public int DoubleUp
    {
      get { return accessor_.GetInt(dupKey_g); }
    }

    /// <summary>
    /// Flags are stored as integers; any nonzero value reads as true, so 1 and 2 both give true and
    /// 0 gives false.
    /// </summary>
    public bool IsRSF
    {
      get { return accessor_.GetInt(rsfKey_g) == 0 ? false : true; }
    }

    public bool IsFiveCard
    {
      get { return accessor_.GetInt(fiveCardKey_g) == 0 ? false : true; }
    }

    public bool IsSF
    {
      get { return accessor_.GetInt(sfKey_g) == 0 ? false : true; }
    }

    public bool IsFourCard
    {
      get { return accessor_.GetInt(fourCardKey_g) == 0 ? false : true; }
    }

    public bool IsFullHouse
    {
      get { return accessor_.GetInt(fullHouseKey_g) == 0 ? false : true; }
    }

    public int Reward
    {
      get { return accessor_.GetInt(rewardKey_g); }
    }
  }

  /// <summary>
  /// INVALID is 0, the twenty missions take 1 to 20 in declaration order, and NUM is 21.
  /// </summary>
  public enum E_MISSION
  {
    INVALID = 0,

    COIN100000,
    COIN50000,
    COIN10000,
    COIN5000,
    COIN1000,
    WIN10000,
    WIN5000,
    WIN1000,
    WIN500,
    WIN100,
    GOGO100,
    GOGO50,
    GOGO25,
    GOGO10,
    GOGO5,
    YAKU_RSF,
    YAKU_FIVECARD,
    YAKU_SF,
    YAKU_FOURCARD,
    YAKU_FULLHOUSE,

    NUM
  }


  private const string fileName_g = "mission";

  private int currentKey_;
  private Data currentData_;

  private Dictionary<int, Data> cache_;

  /// <summary>
  /// Builds the static placeholder once, for the first instance, then loads the mission file
  /// through TableAccessor.Setup.
  /// </summary>
  public MissionTableAccessor()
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

  ~MissionTableAccessor()
  {
  }

  private static Data UnDefineData_g = null;

  /// <summary>
  /// Checks the memo, then the cache, then the CSV dictionary keyed by the id as a string. A found
  /// row is wrapped and cached, and an unknown id logs an error and returns the placeholder with
  /// the memo key set to UnDefineCode.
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
