/*
 * Reads the card table through the TableAccessor base and returns one Data row per card ID.
 * GetData keeps the last requested ID and its row, a per-instance cache of rows already built, and
 * one shared placeholder row. The placeholder is returned for any ID the table lacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardTableAccessor : TableAccessor {
    /* 定数
	 */
	const string       fileName_g    = "card";

    /// <summary>
    /// IDs run 1 to 13 per suit in spade, heart, diamond, club order, then the joker, Red and Blue.
    /// Start is an alias of S_01, and Num is one past Blue.
    /// </summary>
    public enum ID {
        None = 0, Start = S_01,
        S_01 = 1, S_02, S_03, S_04, S_05, S_06, S_07, S_08, S_09, S_10, S_11, S_12, S_13,
        H_01,  H_02, H_03, H_04, H_05, H_06, H_07, H_08, H_09, H_10, H_11, H_12, H_13,
        D_01, D_02, D_03, D_04, D_05, D_06, D_07, D_08, D_09, D_10, D_11, D_12, D_13,
        C_01, C_02, C_03, C_04, C_05, C_06, C_07, C_08, C_09, C_10, C_11, C_12, C_13,
        J_00, Red, Blue, Num
    }
    public enum E_SUIT {
        None = 0,
        Spade, Hart, Dia, Club, Joker,
        Num,
    }
    /// <summary>
    /// The ace appears twice in E_RANK: SR01 is 1 while R01 comes after R13 with value 14.
    /// </summary>
    public enum E_RANK {
        None = -1,
        SR01 = 1, R02, R03, R04, R05, R06, R07, R08, R09, R10, R11, R12, R13, R01,
        J00,
        Num
    }


	/* テーブルデータ
	 */
	public class Data : LineData {
		public const string idKey_g   = "id";
		public const string nameKey_g = "name";
		public const string numKey_g  = "num";
        public const string suitKey_g = "suit";
        public const string rankKey_g = "rank";
		public static readonly Dictionary<string, object> undefData_g;

        /// <summary>
        /// The placeholder row has id UnDefineCode, name undefine and -1 for num, suit and rank.
        /// </summary>
        static Data() {
			var tmp = new Dictionary<string, object>();
			tmp.Add(idKey_g, UnDefineCode);
			tmp.Add(nameKey_g, "undefine");
			tmp.Add(numKey_g, -1);
			tmp.Add(suitKey_g, -1);
			tmp.Add(rankKey_g, -1);
			undefData_g = tmp;
		}

        /* プロパティ
		 */
		public ID Id {
			get {
                return (ID)accessor_.GetInt(idKey_g);
			}
		}
		public string Name {
			get {
				return accessor_.GetString(nameKey_g);
			}
		}
		public int Num {
			get {
				return accessor_.GetInt(numKey_g);
			}
		}
        public E_SUIT Suit {
			get {
				return (E_SUIT)accessor_.GetInt(suitKey_g);
			}
		}
        public E_RANK Rank {
			get {
				return (E_RANK)accessor_.GetInt(rankKey_g);
			}
		}
	}


	/* メンバ変数
	 */
    ID currentKey_;
    Data currentData_;

	Dictionary<int, Data> cache_;
	static Data UnDefineData_g = null;

    /// <summary>
    /// The shared placeholder is built on the first construction only. The current entry points at
    /// it before the table is loaded.
    /// </summary>
    public CardTableAccessor() {
		if(UnDefineData_g == null) {
			UnDefineData_g = new Data();
			UnDefineData_g.Setup(Data.undefData_g);
		}

        this.currentKey_ = (ID)TableAccessor.LineData.UnDefineCode;
        this.currentData_ = UnDefineData_g;
		this.cache_ = new Dictionary<int, Data>();
        Setup(fileName_g);
    }

	/// <summary>
	/// A repeat call with the same ID returns the held row with no lookup. A missing ID logs an
	/// error, returns the placeholder and resets the held key to the undefined code, so the next
	/// call searches again.
	/// </summary>
	public Data GetData(ID id) {
		if(this.currentKey_ != id) {
			int key = (int)id;
			if(this.cache_.ContainsKey(key)) {
				this.currentData_ = this.cache_[key];
				this.currentKey_ = id;
			} else if(this.IsContainsKey(id)) {
				string keyStr = key.ToString();
				this.currentData_ = new Data();
				this.currentData_.Setup(this.CSVDictionary[keyStr] as Dictionary<string, object>);
				this.currentKey_ = id;
				this.cache_.Add(key, this.currentData_);
			} else {
				this.currentData_ = UnDefineData_g;
				this.currentKey_ = (ID)TableAccessor.LineData.UnDefineCode;
				Debug.LogError("Not Found Id : " + (int)id);
			}
		}
		return this.currentData_;
	}

    /// <summary>
    /// Table keys are the decimal text of the enum value, so H_01 is looked up as "14".
    /// </summary>
    public bool IsContainsKey(ID id) {
		int key = (int)id;
		return this.CSVDictionary.ContainsKey(key.ToString());
	}

    ~CardTableAccessor() {
    }
}
