/*
 * Uses the same lookup-and-cache scheme as CardTableAccessor, but over the data table keyed by
 * plain integers. Its rows expose only id and name, and Dictionary exposes the raw parsed table.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataTableAccessor : TableAccessor {
	public enum E_DATA {
		INVALID,
		PLAY_COUNT,
		WIN_COUNT,
		GOGO_COUNT,
		GOGO_WIN_RATE,
		MAX_REWARD,
	}


    /* 定数
	 */
	const string       fileName_g    = "data";


	/* テーブルデータ
	 */
	public class Data : LineData {
		public const string idKey_g   = "id";
		public const string nameKey_g = "name";
		public static readonly Dictionary<string, object> undefData_g;

        static Data() {
			var tmp = new Dictionary<string, object>();
			tmp.Add(idKey_g, UnDefineCode);
			tmp.Add(nameKey_g, "Undefine");
			undefData_g = tmp;
		}

        /* プロパティ
		 */
		public int Id {
			get {
                return accessor_.GetInt(idKey_g);
			}
		}
		public string Name {
			get {
				return accessor_.GetString(nameKey_g);
			}
		}
	}


	/* メンバ変数
	 */
	int currentKey_;
	Data currentData_;
	Dictionary<int, Data> cache_;
	/// <summary>
	/// Shared by all instances and built once by the first constructor.
	/// </summary>
	static Data UnDefineData_g = null;

    public DataTableAccessor() {
		if(UnDefineData_g == null) {
			UnDefineData_g = new Data();
			UnDefineData_g.Setup(Data.undefData_g);
		}

		this.currentKey_ = TableAccessor.LineData.UnDefineCode;
		this.currentData_ = UnDefineData_g;
		this.cache_ = new Dictionary<int, Data>();
        Setup(fileName_g);
    }

	/// <summary>
	/// Returns the held row when code matches the last lookup. Otherwise it checks the cache, then
	/// the table, and caches any newly built row. An unknown code logs an error and yields the
	/// shared placeholder.
	/// </summary>
	public Data GetData(int code) {
		if(this.currentKey_ != code) {
			if(this.cache_.ContainsKey(code)) {
				this.currentData_ = this.cache_[code];
				this.currentKey_ = code;
			} else if(this.IsContainsKey(code)) {
				string keyStr = code.ToString();
				this.currentData_ = new Data();
				this.currentData_.Setup(this.CSVDictionary[keyStr] as Dictionary<string, object>);
				this.currentKey_ = code;
				this.cache_.Add(code, this.currentData_);
			} else {
				this.currentData_ = UnDefineData_g;
				this.currentKey_ = TableAccessor.LineData.UnDefineCode;
				Debug.LogError("Not Found Id : " + code);
			}
		}
		return this.currentData_;
	}

    /// <summary>
    /// Keys are looked up as the decimal string of the id, so 7 becomes "7".
    /// </summary>
    public bool IsContainsKey(int id) {
		return CSVDictionary.ContainsKey(id.ToString());
	}

	public Dictionary<string, object> Dictionary {
		get {
			return CSVDictionary;
		}
	}

    ~DataTableAccessor() {
    }
}
