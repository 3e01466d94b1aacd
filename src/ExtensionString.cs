/*
 * Converts strings to numbers with logged fallbacks, splits CSV text into rows of fields, and
 * wraps text in a readable stream. ParseCSV splits on plain commas. ParseCSV_Detail first unifies
 * line endings and then uses SplitCsvLine, so quoted fields may hold commas.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Linq;

public static class ExtensionString
{
	/// <summary>
	/// Returns the string's hash code.
	/// </summary>
	public static int i(this string str) {
		return str.GetHashCode();
	}

	public static int ToInt(this string str) {
		return str.ToInt(0);
	}

	public static int ToInt(this string str, int defaultValue) {
		var result = defaultValue;
		try {
			result = Int32.Parse(str);
		} catch (Exception e) {
			Debug.LogWarning(e);
		}
		return result;
	}
	
	public static float ToFloat(this string str) {
		return str.ToFloat(0f);
	}

	public static float ToFloat(this string str, float defaultValue) {
		var result = defaultValue;
		try {
			// float.Parse uses the current culture, so the decimal separator depends on the
			// device. A failure is logged and gives the default.
			result = float.Parse(str);
		} catch (Exception e) {
			Debug.LogWarning(e);
		}
		return result;
	}

	public static List<string[]> ParseCSV(this string str, int skipLine = 0) {
		var result = new List<string[]>();
		
		var max  = 0;
		var max2 = 0;
		// Only '\n' separates rows, so CRLF text leaves '\r' at the end of each row's last field.
		// Commas inside quotes still split the field.
		var buff = str.Split("\n"[0]);

		max = buff.Length;
		// A trailing empty line, as after a final newline, is not returned. An empty input yields
		// an empty list.
		if (buff[buff.Length-1].Trim() == String.Empty) {
			max--;
		}

		var _temp = buff[0].Split(","[0]);
		max2 = _temp.Length;
		if (_temp[_temp.Length-1].Trim() == String.Empty) {
			max2--;
		}

		for (int i = 0; i < max; i++) {
			// Rows before skipLine, such as a header row, are dropped.
			if (i < skipLine) continue;
			_temp = buff[i].Split(","[0]);
			result.Add(_temp);
		}
		
		return result;
	}
	
	public static List<string[]> ParseCSV_Detail(this string str, int skipLine = 0) {
		var result = new List<string[]>();
		
		var max  = 0;
		var max2 = 0;
		var buff = UnificationCRLF(str).Split("\n"[0]);

		max = buff.Length;
		if (buff[buff.Length-1].Trim() == String.Empty) {
			max--;
		}

		var _temp = SplitCsvLine(buff[0]);
		max2 = _temp.Length;
		// An empty first line splits into no fields at all.
		if (max2 > 0 && _temp[_temp.Length-1].Trim() == String.Empty) {
			max2--;
		}

		for (int i = 0; i < max; i++) {
			if (i < skipLine) continue;
			_temp = SplitCsvLine(buff[i]);
			for (int j = 0; j < max2; j++) {
				if (j < _temp.Length) {
					// Doubled quotes inside a field collapse to one. This is done for as many
					// columns as the first row has.
					_temp[j] = _temp[j].Replace("\"\"", "\"");
				}
			}
			result.Add(_temp);
		}
		
		return result;
	}

	public static string UnificationCRLF(this string str) {
		return Regex.Replace(str, "\r\n|\r|\n", "\n");
	}

	public static string[] SplitCsvLine(string line) {
		// Each match is one of three things: an empty field before a comma, a quoted field
		// captured without its outer quotes, or an unquoted run. ExplicitCapture makes x group 1.
		// For a,"b,c",,d this gives a, b,c, an empty field, and d; a trailing comma adds no empty
		// field.
		return (from Match m in Regex.Matches(line,
			@"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)",
			RegexOptions.ExplicitCapture)
				select m.Groups[1].Value).ToArray();
			//取得したカンマ区切りデータを配列に入れる
	}

	public static MemoryStream ToStream(this string str) {
		var stream = new MemoryStream();
		var sw = new StreamWriter(stream);
		sw.Write(str);
		sw.Flush();
		// Rewinds the stream so readers start at the first byte. The writer is left undisposed
		// because disposing it would close the stream.
		stream.Position = 0;

		return stream;
	}
}
