/*
 * Jobs 8 and 9: CSV tables and the dictionary readers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TableTests
{
    [Fact]
    public void ParseKeysRowsByTheirFirstColumnCastsTheTypedRowAndNumbers()
    {
        using (var log = new LogCapture())
        {
            // Rows are keyed by their first column; the row with an empty id is dropped, so only a
            // and b remain, with values kept as strings.
            var plain = CsvToDictionary.Parse("id,hp,name\na,5,x\n,6,dropped\nb,7,y\n");
            // With the typed flag, the second line gives each column's type: hp becomes an int 5
            // and rate a float 1.5, while "bad" fails the int cast, stays a string and logs one
            // warning.
            var typed = CsvToDictionary.Parse("id,hp,rate,name\nstring,int,float,string\na,5,1.5,x\nb,bad,2,y\n", true);
            // Here rows are keyed by their line index and that index is also stored under "no":
            // the empty-name row at index 1 is dropped, so the keys are "0" and "2", and b keeps
            // 2.
            var numbered = CsvToDictionary.Parse("name,hp\na,1\n,2\nb,3\n", false, "no", true);

            Assert.Equal(new[] { "a", "b" }, plain.Keys);
            Assert.Equal("5", ((Dictionary<string, object>)plain["a"])["hp"]);
            var a = (Dictionary<string, object>)typed["a"];
            Assert.Equal(5, a["hp"]);
            Assert.Equal(1.5f, a["rate"]);
            Assert.Equal("bad", ((Dictionary<string, object>)typed["b"])["hp"]);
            // The single warning comes from the failed int cast of "bad"; the dropped empty-id
            // rows add none.
            Assert.Equal(1, log.Count(LogType.Warning));
            Assert.Equal(new[] { "0", "2" }, numbered.Keys);
            Assert.Equal(2, ((Dictionary<string, object>)numbered["2"])["no"]);
            Assert.Equal("b", ((Dictionary<string, object>)numbered["2"])["name"]);
        }
    }

    [Fact]
    public void TheCsvSplittersKeepQuotedCommasAndUndoubleQuotes()
    {
        // A quoted field keeps its comma, and two commas in a row give an empty field.
        Assert.Equal(new[] { "a", "b,c", "", "d" }, ExtensionString.SplitCsvLine("a,\"b,c\",,d"));
        // In the detailed parser a doubled quote inside quotes becomes one quote, and CRLF line
        // ends split rows; the header row is kept as row 0.
        var rows = "h1,h2\r\n\"x,1\",\"say \"\"hi\"\"\"\r\n".ParseCSV_Detail();
        Assert.Equal(2, rows.Count);
        Assert.Equal(new[] { "x,1", "say \"hi\"" }, rows[1]);
        // The argument 1 skips the header line, leaving one row.
        var plain = "a,b\nc,d\n".ParseCSV(1);
        Assert.Single(plain);
        Assert.Equal(new[] { "c", "d" }, plain[0]);
        Assert.Empty("".ParseCSV_Detail());
    }

    [Fact]
    public void DottedDecimalsInATableReadTheSameUnderACommaLocale()
    {
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // de-DE uses a comma as its decimal mark, so this checks that "1.5" and "0.8" in a table
        // still parse with a dot.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            var typed = CsvToDictionary.Parse("id,rate\nstring,float\na,1.5\n", true);
            Assert.Equal(1.5f, ((Dictionary<string, object>)typed["a"])["rate"]);
            var row = new DictionaryAccessor((Dictionary<string, object>)CsvToDictionary.Parse("name,volume\nx,0.8\n")["x"]);
            Assert.Equal(0.8f, row.GetFloat("volume"));
            Assert.Equal(0.8, row.GetDouble("volume"), 6);
        }
        finally
        {
            // The culture is restored in finally so that a failing assertion can't leave other
            // tests running under de-DE.
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ATableAccessorFindsItsRowAndAnUnknownIdGivesTheUndefinedRow()
    {
        var levels = Singleton<LevelTableAccessor>.Instance;
        // Level 2 has a bet of 15, and 100 experience falls in level 2.
        Assert.Equal(15, levels.GetData(2).Bet);
        Assert.Equal(2, levels.GetDataFromExp(100).Id);
        using (var log = new LogCapture())
        {
            // Each unknown id returns a placeholder row whose id is UnDefineCode, with text fields
            // set to "Undefine"; the five lookups in this block log five errors, one each.
            Assert.Equal(TableAccessor.LineData.UnDefineCode, levels.GetData(99).Id);
            Assert.Equal("Undefine", Singleton<YakuTableAccessor>.Instance.GetData(99).Yaku);
            var mission = Singleton<MissionTableAccessor>.Instance.GetData(0);
            Assert.Equal("Undefine", mission.Name);
            // A mission placeholder's coin count is -1, while the numeric fields of the level and
            // level-up placeholders are 0.
            Assert.Equal(-1, mission.CoinCount);
            Assert.Equal("Undefine", Singleton<DataTableAccessor>.Instance.GetData(9).Name);
            Assert.Equal(0, Singleton<LevelUpTableAccessor>.Instance.GetData(0).Poker);
            Assert.Equal(5, log.Count(LogType.Error));

            int undefined = TableAccessor.LineData.UnDefineCode;
            // Asking for UnDefineCode itself also gives the placeholder, but logs nothing: the
            // count stays at 5.
            Assert.Equal("Undefine", new DataTableAccessor().GetData(undefined).Name);
            Assert.Equal(0, new LevelTableAccessor().GetData(undefined).Bet);
            Assert.Equal(0, new LevelUpTableAccessor().GetData(undefined).Dup);
            Assert.Equal(-1, new MissionTableAccessor().GetData(undefined).CoinCount);
            Assert.Equal(5, log.Count(LogType.Error));
        }
        Assert.Equal("GOGO WIN RATE", Singleton<DataTableAccessor>.Instance.GetData((int)DataTableAccessor.E_DATA.GOGO_WIN_RATE).Name);
        Assert.Contains("HIGH PAIR", Loader.LoadText("table/yaku").text);
        // A missing resource path gives null.
        Assert.Null(Loader.LoadObject("table/missing"));
    }

    [Fact]
    public void DictionaryAccessorReadsTypedValuesAndGivesEmptyDefaults()
    {
        // Values may be strings or already typed; the string "42" is parsed, while the float 1.5f
        // is read as it is.
        var acc = new DictionaryAccessor(new Hashtable { { "n", "42" }, { "f", 1.5f }, { "b", "true" }, { "e", "" } });

        Assert.True(acc.HasKey("n"));
        Assert.Equal(42, acc.GetInt("n"));
        Assert.Equal(42L, acc.GetLong("n"));
        Assert.Equal(1.5f, acc.GetFloat("f"));
        Assert.Equal(1.5, acc.GetDouble("f"));
        Assert.True(acc.GetBool("b"));
        // An empty string reads as 0, and a missing key gives 0, false, an empty string or a null
        // list.
        Assert.Equal(0, acc.GetInt("e"));
        Assert.Equal(0, acc.GetInt("missing"));
        Assert.False(acc.GetBool("missing"));
        Assert.Equal("", acc.GetString("missing"));
        Assert.Null(acc.GetList("missing"));
    }

    [Fact]
    public void ExtensionDictionaryWalksDottedKeysAndFallsBackToDefaults()
    {
        // "bad" is not a number, so integer reads of it fall back to the given default.
        var inner = new Dictionary<string, object> { { "n", "12" }, { "on", 1 }, { "off", -1 }, { "bad", "abc" }, { "when", "2020/01/02" } };
        var list = new List<object> { new Dictionary<string, object> { { "k", 1 } }, "text" };
        var dict = new Dictionary<string, object> { { "a", inner }, { "s", "v" }, { "list", list } };

        using (var log = new LogCapture())
        {
            // A dotted key walks nested dictionaries: "a.n" reads "12" inside inner and converts
            // it to each number type.
            Assert.Equal(12, dict.GetInt("a.n"));
            Assert.Equal(12L, dict.GetLong("a.n"));
            Assert.Equal(12f, dict.GetFloat("a.n"));
            Assert.Equal(12.0, dict.GetDouble("a.n"));
            Assert.Equal(7, dict.GetInt("a.bad", 7));
            Assert.Equal(7, dict.GetInt("a.missing", 7));
            // A path that goes through a plain string value also falls back to the default.
            Assert.Equal(7, dict.GetInt("s.deeper", 7));
            Assert.True(dict.GetBool("a.on"));
            // 1 reads as true and "12" as false; -1 still gives true here, the default passed to
            // the call.
            Assert.True(dict.GetBool("a.off", true));
            Assert.False(dict.GetBool("a.n"));
            Assert.Equal("v", dict.GetStr("s"));
            // GetStr on the int 1 gives an empty string, not "1".
            Assert.Equal("", dict.GetStr("a.on"));
            Assert.Equal(2020, dict.GetDateTime("a.when").Year);
            Assert.Same(inner, dict.GetDictionary("a"));
            Assert.Null(dict.GetDictionary("s"));
            var rows = dict.GetList("list");
            Assert.Equal(1, rows[0]["k"]);
            // List items that are not dictionaries come back as null, and a non-list value gives
            // an empty list.
            Assert.Null(rows[1]);
            Assert.Empty(dict.GetList("s"));
            // Two warnings are logged in all by the reads above.
            Assert.Equal(2, log.Count(LogType.Warning));
        }
    }

    [Fact]
    public void DumpLogsOneLinePerEntry()
    {
        using (var log = new LogCapture())
        {
            new Dictionary<string, int> { { "a", 1 }, { "b", 2 } }.Dump();
            new Hashtable { { "c", 3 } }.Dump();
            // Each entry becomes one "key:value" log line, in insertion order for the dictionary.
            Assert.Equal(new[] { "a:1", "b:2", "c:3" }, log.logs_.ConvertAll(l => l.Value));
        }
    }
}
