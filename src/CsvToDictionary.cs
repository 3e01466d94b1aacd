/*
 * Turns CSV text into a dictionary of row dictionaries. The first row gives the column names, and
 * when casting is requested the second row gives each column's type. Each later row becomes a
 * column-to-value dictionary stored under its first column's value, optionally with a running row
 * number added. Init runs Parse and keeps the result for derived classes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CsvToDictionary {
	static Dictionary<string, int> keyIndices;
	public CsvToDictionary(){

	}

	public static Dictionary<string, object> Parse(string csvText,bool bCast=false, string NumberingKey="", bool bNumberingMainKey = false){
		var _CSVDictionary = new Dictionary<string, object> ();
		if (!string.IsNullOrEmpty(csvText))
		{
			//１行目を列名とする
			var lines = csvText.ParseCSV_Detail(0);

			string[] itemNames = null;
			string[] csvTypes = null;
			var bNumbering = !string.IsNullOrEmpty (NumberingKey);
			int CSVNumber = 0;
			foreach (var line in lines) {
				//3つの条件 itemNames = null ;  csvTypes = null ; else行データ
				if (itemNames == null) 
				{
					itemNames = new string[line.Length];
					for (int i = 0; i < line.Length; i++)
					{
						itemNames [i] = RemoveCR (line [i]);
					}
				}else if (bCast && csvTypes == null){
					csvTypes = new string[line.Length];
					for (int i = 0; i < line.Length; i++)
					{
						csvTypes [i] = RemoveCR (line [i]);
					}
				} else { //行データ
					//1行辞書
					var contents = new Dictionary<string, object>();
					int j = 0;
					string mainKey = string.Empty;
					//1行目を行ごとにキーにして辞書登録
					foreach (var key in itemNames) {
						// Blank column names skip their cell, but j still advances so later
						// columns stay aligned.
						if (!string.IsNullOrEmpty (key)) {		//空文字は無視(""のとき「,,」となっている時の空文字 )
							string value;
							if (j < line.Length) {
								value = line [j];
							} else {
								value = string.Empty;
							}
							if (j == 0) {
								mainKey = RemoveCR (value);//メインキー
								// A blank first cell drops the whole row.
								if (string.IsNullOrEmpty (mainKey)) break;
							}
							var v = RemoveCR (value);
							if (csvTypes != null) {
								try {
									// Example: header id,hp, types string,int and row a,5 store
									// {id: "a", hp: 5} under key a.
									switch (csvTypes [j]) {
									case "int":
										contents.Add (key, int.Parse (v));
										break;
									case "float":
										contents.Add (key, float.Parse (v, System.Globalization.CultureInfo.InvariantCulture));
										break;
									case "string":
										contents.Add (key, v);
										break;
									case "object":
									default:
										contents.Add (key,v);
										break;
									}
								} catch (System.Exception ex) {
									// A value that fails to parse is logged and kept as the raw
									// string.
									Debug.LogWarning ( "line = " + _CSVDictionary.Count + " key = " + key + " value = " + v + " : " + ex);
									contents.Add (key, v);
								}
							} else {
								contents.Add (key, v);
							}
						}
						j++;
					}
					if (!string.IsNullOrEmpty (mainKey)) {
						// 連番追加
						if (bNumbering) {
							contents.Add (NumberingKey, CSVNumber);
							if(bNumberingMainKey)
								mainKey = CSVNumber.ToString ();
						}
						// A repeated main key makes Add throw.
						_CSVDictionary.Add (mainKey,contents);
					}
					// The counter advances for dropped rows too, so numbers track data rows, not
					// stored entries.
					CSVNumber++;
				}
			}
		} else {
			Debug.LogWarning ("Empty CSV Data.");
		}
		return _CSVDictionary;
	}

	protected void Init(string csvText,bool bCast = false,string NumberingKey = "",bool bNumberingMainKey = false){
		CSVDictionary = Parse (csvText,bCast,NumberingKey,bNumberingMainKey);
	}

	protected Dictionary<string, object> CSVDictionary { get; private set; }

	static string RemoveCR(string str)
    {
		//改行を削除
		var cs = new char[] { '\r', '\n' };
		foreach(var c in cs)
		{
			str = str.Replace(c.ToString(), string.Empty);
		}
		return str;
    }
}
