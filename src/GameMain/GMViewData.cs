/*
 * Formats play statistics into UI Text labels: each Set* method builds a string and hands it to
 * SetString, which picks the label by the E_DATA value, and Awake fills the five shown entries
 * with zero before any real data arrives.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameMain
{
  public class GMViewData : MonoBehaviour
  {
    private const string countString_g = "{0:#,0}回";
    private const string rateString_g = "{0:f2}％";
    private const string rewardString_g = "{0:#,0}枚";

    [SerializeField]
    private Text[] data_count_;

    public void SetCount(DataTableAccessor.E_DATA data, uint count)
    {
      SetString(data, string.Format(countString_g, count));
    }

    public void SetRate(DataTableAccessor.E_DATA data, float rate, uint denominator)
    {
      // A zero denominator shows --- instead of a percentage; otherwise 12.5 becomes 12.50％.
      SetString(data, (denominator > 0) ? string.Format(rateString_g, rate) : "---");
    }

    public void SetReward(DataTableAccessor.E_DATA data, uint count)
    {
      SetString(data, string.Format(rewardString_g, count));
    }

    public void SetString(DataTableAccessor.E_DATA data, string str)
    {
      // Labels are indexed from the E_DATA value minus one, so a value of 1 writes data_count_[0];
      // data_count_ must be ordered to match.
      data_count_[(int)data - 1].text = str;
    }

    private void Awake()
    {
      SetCount(DataTableAccessor.E_DATA.PLAY_COUNT, 0);
      SetCount(DataTableAccessor.E_DATA.WIN_COUNT, 0);
      SetCount(DataTableAccessor.E_DATA.GOGO_COUNT, 0);
      SetRate(DataTableAccessor.E_DATA.GOGO_WIN_RATE, 0.0f, 0);
      SetReward(DataTableAccessor.E_DATA.MAX_REWARD, 0);
    }
  }
}
