/*
 * Shows or hides the game-over screen by toggling its own GameObject, calling SetActive only when
 * the state actually changes, and passes a continue request on to the INotify listener when one
 * has been set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameMain
{
  public class GMViewGameOver : MonoBehaviour
  {
    public interface INotify
    {
      void OnContinue();
    }

    private INotify notify_;

    public void Open()
    {
      if (!gameObject.activeSelf)
      {
        gameObject.SetActive(true);
      }
    }

    public void Close()
    {
      if (gameObject.activeSelf)
      {
        gameObject.SetActive(false);
      }
    }

    public void SetNotify(INotify notify)
    {
      notify_ = notify;
    }
    
    public void OnContinue()
    {
      if (notify_ != null)
      {
        notify_.OnContinue();
      }
    }
  }
}
