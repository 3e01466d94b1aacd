/*
 * Drives the card hand UI: it shows and hides the card, hold and gogo groups and their per-slot
 * objects, sets card faces and gogo icons, and forwards card click and hover events to an INotify
 * listener while tracking per-card hover flags. Each Set*RootActive call toggles a group root and
 * then hides every slot under it, so slots must be turned on one by one afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameMain
{
  public class GMViewDeck : MonoBehaviour
  {
    public interface INotify
    {
      void OnCard(int no);
      void OnEnterCard(int no);
      void OnExitCard(int no);
    }
    
    private INotify notify_;

    [SerializeField]
    private GameObject cards_;

    [SerializeField]
    private CardImage[] card_;
    /// <summary>
    /// Hover flag per card, parallel to card_; set by OnEnterCard, cleared by OnExitCard and by any
    /// SetCardActive call on that slot.
    /// </summary>
    private bool[] b_card_over_;

    [SerializeField]
    private GameObject holds_;

    [SerializeField]
    private GameObject[] hold_;

    [SerializeField]
    private GameObject selects_;

    [SerializeField]
    private GameObject[] select_;

    [SerializeField]
    private GameObject dealer_;

    [SerializeField]
    private GameObject gogos_;

    [SerializeField]
    private GoGoImage[] gogo_;

    public void SetHoldActive(uint idx, bool bActive)
    {
      if (idx < hold_.Length)
      {
        hold_[idx].SetActive(bActive);
      }
    }

    public void SetAllHoldActive(bool bActive)
    {
      for (uint idx=0; idx<hold_.Length; ++idx)
      {
        SetHoldActive(idx, bActive);
      }
    }

    public void SetHoldRootActive(bool bActive)
    {
      holds_.SetActive(bActive);
      SetAllHoldActive(false);
    }

    public void SetGoGoActive(uint idx, bool bActive)
    {
      if (idx < select_.Length)
      {
        gogo_[idx].gameObject.SetActive(bActive);
      }
    }

    /// <summary>
    /// Also toggles dealer_, so the dealer object follows the gogo slots.
    /// </summary>
    public void SetAllGoGoActive(bool bActive)
    {
      for (uint idx = 0; idx < select_.Length; ++idx)
      {
        SetGoGoActive(idx, bActive);
      }
      SetDealerActive(bActive);
    }

    public void SetGoGoKind(uint idx, GoGoImage.E_GOGO kind)
    {
      gogo_[idx].Icon = kind;
    }

    public void SetDealerActive(bool bActive)
    {
      dealer_.SetActive(bActive);
    }
    
    public void SetGoGoRootActive(bool bActive)
    {
      gogos_.SetActive(bActive);
      SetAllGoGoActive(false);
    }

    /// <summary>
    /// Resets the hover flag whenever the card is shown or hidden.
    /// </summary>
    public void SetCardActive(uint idx, bool bActive)
    {
      if (idx < card_.Length)
      {
        card_[idx].gameObject.SetActive(bActive);
        b_card_over_[idx] = false;
      }
    }

    public void SetCardKind(uint idx, CardTableAccessor.ID card)
    {
      if (idx < card_.Length)
      {
        card_[idx].Card = card;
      }
    }

    /// <summary>
    /// Returns false for an index outside card_ rather than throwing.
    /// </summary>
    public bool IsCardOver(uint idx)
    {
      bool b = false;

      if (idx < card_.Length)
      {
        b = b_card_over_[idx];
      }

      return b;
    }

    public void SetAllCardActive(bool bActive)
    {
      for (uint idx=0; idx<card_.Length; ++idx)
      {
        SetCardActive(idx, bActive);
      }
    }

    public void SetCardButtonInteractable(uint idx, bool bInteractable)
    {
      if (idx < card_.Length)
      {
        card_[idx].GetComponent<Button>().interactable = bInteractable;
      }
    }

    public void SetCardRootActive(bool bActive)
    {
      cards_.SetActive(bActive);
      SetAllCardActive(false);
    }

    public void SetNotify(INotify notify)
    {
      notify_ = notify;
    }

    public void OnCard(int no)
    {
      if (notify_ != null)
      {
        notify_.OnCard(no);
      }
    }

    /// <summary>
    /// The hover flag only changes while a listener is set, so with no notify_ IsCardOver keeps
    /// reporting the previous state.
    /// </summary>
    public void OnEnterCard(int no)
    {
      if (notify_ != null)
      {
        b_card_over_[no] = true;
        notify_.OnEnterCard(no);
      }
    }

    public void OnExitCard(int no)
    {
      if (notify_ != null)
      {
        b_card_over_[no] = false;
        notify_.OnExitCard(no);
      }
    }

    private void Awake()
    {
      // Allocated before the root calls below because SetCardRootActive reaches SetCardActive,
      // which writes b_card_over_; the three calls leave all groups and their slots hidden at
      // start.
      b_card_over_ = new bool[card_.Length];

      SetGoGoRootActive(false);
      SetCardRootActive(false);
      SetHoldRootActive(false);
    }
  }
}
