/*
 * Shows a level-up dialog whose text always reports the new level and adds bet and bonus-medal
 * lines only for positive amounts, then pops the board in with an iTween scale; Close shrinks it
 * and deactivates the object once the tween completes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameMain
{
	public class GMViewNotifyLevelDialog : MonoBehaviour
	{
		/// <summary>
		/// The {0:#,0} format groups thousands, so 12345 prints as 12,345.
		/// </summary>
		const string level_explain_g="レベルが{0:#,0}になりました。\n";
		const string bet_coin_explain_g="ベット額が{0:#,0}枚になりました。\n";
		const string bonus_coin_explain_g="ボーナスメダル {0:#,0}枚。\n";

		[SerializeField]
		private GameObject board_;
		[SerializeField]
		private Text explain_;

		public void Open(int level,int bet_coin,int bonus_coin)
		{
			string explain=string.Format(level_explain_g,level);
			if(bet_coin>0)
			{
				explain+=string.Format(bet_coin_explain_g,bet_coin);
			}

			if(bonus_coin>0)
			{
				explain+=string.Format(bonus_coin_explain_g,bonus_coin);
			}

			explain_.text=explain;

			// An already open dialog only gets its text replaced, without replaying the pop-in. A
			// close still shrinking the board is stopped, and the board pops in again.
			iTween.Stop(board_.gameObject,"ScaleTo");
			if(gameObject.activeSelf==false || board_.transform.localScale!=Vector3.one)
			{
				gameObject.SetActive(true);
				board_.transform.localScale=Vector3.zero;
				iTween.ScaleTo(board_.gameObject,iTween.Hash("isLocal",true,"x",1.0f,"y",1.0f,"z",1.0f,"time",0.5f,"easetype",iTween.EaseType.easeOutBack));
			}
		}

		public void Close()
		{
			if(gameObject.activeSelf==true)
			{
				board_.transform.localScale=Vector3.one;
				iTween.ScaleTo(board_.gameObject,iTween.Hash("isLocal",true,"x",0.0f,"y",0.0f,"z",0.0f,"time",0.3f,"easetype",iTween.EaseType.easeOutExpo,"oncomplete","OnCloseComplete","oncompletetarget",gameObject));
			}
		}

		/// <summary>
		/// iTween calls this by name through oncomplete, so renaming it stops the dialog from being
		/// deactivated.
		/// </summary>
		public void OnCloseComplete()
		{
			gameObject.SetActive(false);
		}

		void Awake ()
		{
		}
	}
}
