/// <summary>
/// Base for CSV-backed tables: Setup loads table/ plus the file name through Loader and passes the
/// text to Init once, guarded by IsSetup so repeated calls are ignored. LineData wraps one row's
/// dictionary in a DictionaryAccessor, and UnDefineCode is int.MaxValue, the id subclasses give
/// their placeholder row.
/// </summary>
public class TableAccessor : CsvToDictionary
{
  public class LineData
  {
    protected DictionaryAccessor accessor_;

    public LineData()
    {
      accessor_ = new DictionaryAccessor();
    }

    public void Setup(object dat)
    {
      accessor_.Dictionary = (System.Collections.Generic.Dictionary<string, object>)dat;
    }

    public static int UnDefineCode
    {
      get { return int.MaxValue; }
    }
  }

  private const string tableFolder_g = "table/";


  public TableAccessor()
  {
    IsSetup = false;
  }
  ~TableAccessor()
  {
  }

  public void Setup(string fileName)
  {
    if (!IsSetup)
    {
      Init(LoadTable(fileName), false, string.Empty, false);
      IsSetup = true;
    }
  }

  public bool IsSetup
  {
    get; private set;
  }

  protected static string LoadTable(string tableName)
  {
    return Loader.LoadText(tableFolder_g + tableName).text;
  }
}
