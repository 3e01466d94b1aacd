/*
 * Controls the double-up prompt: it shows the won amount next to twice that amount, keeps the
 * choice panel and the good-luck panel from being visible together, and forwards the yes and no
 * choices to an INotify listener if one is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameMain
{
  public class GMViewDoubleUp : MonoBehaviour
  {
    public interface INotify
    {
      void OnDoubleUpYes();
      void OnDoubleUpNo();
    }

    [SerializeField]
    private GameObject select_;

    [SerializeField]
    private Button select_yes_;

    [SerializeField]
    private Button select_no_;

    [SerializeField]
    private GameObject good_luck_;

    [SerializeField]
    private NumberString won_number_;

    [SerializeField]
    private NumberString dup_number_;
    
    private INotify notify_;

    /// <summary>
    /// Example: a coin value of 150 shows 150 as won and 300 as the double-up amount.
    /// </summary>
    public void SetWonCoin(int coin)
    {
      won_number_.Number = coin;
      dup_number_.Number = coin * 2;
    }

    /// <summary>
    /// Only the activating path calls the other setter, and it passes false, so the two setters
    /// never recurse into each other.
    /// </summary>
    public void SetGoodLuckActive(bool bActive)
    {
      good_luck_.SetActive(bActive);
      if (bActive)
      {
        SetSelectActive(false);
      }
    }

    public void SetSelectActive(bool bActive)
    {
      select_.SetActive(bActive);
      if (bActive)
      {
        SetGoodLuckActive(false);
      }
    }

    public void SetNotify(INotify notify)
    {
      notify_ = notify;
    }
    
    public void OnDoubleUpYes()
    {
      if (notify_ != null)
      {
        notify_.OnDoubleUpYes();
      }
    }
    
    public void OnDoubleUpNo()
    {
      if (notify_ != null)
      {
        notify_.OnDoubleUpNo();
      }
    }

    private void Awake()
    {
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
  }

}
