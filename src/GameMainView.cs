/*
 * Holds the scene's sub-views as serialized references and acts as the single relay between them
 * and the game. In Awake it registers itself as the listener of the deck, double-up, UI, title and
 * game-over views. Every event it receives is passed on unchanged to the listener given through
 * SetNotify. The SetActive methods only show or hide a sub-view's GameObject, while the properties
 * hand the sub-views out for the states to drive.
 */
using UnityEngine;
using UnityEngine.UI;
using GameMain;

public class GameMainView : MonoBehaviour,
							GMViewDeck.INotify,
							GMViewDoubleUp.INotify,
							GMViewGameOver.INotify,
							GMViewTitle.INotify,
							GMViewUI.INotify
{
	#region ----- イベントリスナー -----
	/// <summary>
	/// Combines the sub-view listener interfaces with the card, double-up, bet, deal, title and
	/// continue events, so that one object can receive all of them.
	/// </summary>
	public interface Notify : GMViewDeck.INotify,
							  GMViewDoubleUp.INotify,
							  GMViewGameOver.INotify,
							  GMViewTitle.INotify,
							  GMViewUI.INotify
	{
		void OnCard(int no);
		void OnEnterCard(int no);
		void OnExitCard(int no);

		void OnDoubleUpYes();
		void OnDoubleUpNo();

		void OnBetUp();
		void OnBetDown();

		void OnDeal();

		void OnTitleStart();

		void OnContinue();
	}

	private GameMainView.Notify notify_;

	/// <summary>
	/// This must be called before any sub-view event arrives, because each relay method calls
	/// notify_ directly; GameMainController does it in its Awake.
	/// </summary>
	public void SetNotify(Notify notify)
	{
		notify_ = notify;
	}

	/// <summary>
	/// Points each sub-view's events at this view, so all of them pass through the relay methods
	/// below.
	/// </summary>
	private void InitNotify()
	{
		// ボタンイベント設定
		deck_.SetNotify(this);
		double_up_.SetNotify(this);
		ui_.SetNotify(this);
		title_.SetNotify(this);
		game_over_.SetNotify(this);
	}
	#endregion

	#region ----   デック関連   ----
	public GMViewDeck Deck 
	{ 
		get 
		{ 
			return deck_; 
		}  
	}

	[SerializeField]
	private GMViewDeck deck_;

	/// <summary>
	/// Deactivating the GameObject also stops that sub-view's own scripts from updating while it is
	/// hidden.
	/// </summary>
	public void SetActiveDeck(bool b_active)
	{
		deck_.gameObject.SetActive(b_active);
	}
	#endregion

	#region ----    レベル関連    ----
	public GMViewLevel Level
	{
		get
		{
			return level_;
		}
	}

	[SerializeField]
	private GMViewLevel level_;

	public void SetActiveLevel(bool b_active)
	{
		level_.gameObject.SetActive(b_active);
	}
	#endregion

	#region ----    レベル関連    ----
	public GMViewNotifyLevelDialog NotifyLevelDialog
	{
		get
		{
			return level_dialog_;
		}
	}

	[SerializeField]
	private GMViewNotifyLevelDialog level_dialog_;
	#endregion

	#region ----  タイトル ----
	public GMViewTitle Title
	{
		get
		{
			return title_;
		}
	}

	[SerializeField]
	private GMViewTitle title_;

	public void SetActiveTitle(bool b_active)
	{
		title_.gameObject.SetActive(b_active);
	}
	#endregion
	#region ----  広告  ----
	public AdMob Admob
	{
		get
		{
			return admob_;
		}
	}

	[SerializeField]
	private AdMob admob_;
	#endregion

	#region ---- ゲームオーバー -----
	public GMViewGameOver GameOver
	{
		get
		{
			return game_over_;
		}
	}

	[SerializeField]
	private GMViewGameOver game_over_;

	#endregion

	#region ----  ダブルアップ ----

	public GMViewDoubleUp DoubleUp
	{
		get
		{
			return double_up_;
		}
	}

	[SerializeField]
	private GMViewDoubleUp double_up_;

	public void SetActiveDoubleUp(bool b_active)
	{
		double_up_.gameObject.SetActive(b_active);
	}
	#endregion

	#region ---- レート ----
	public GMViewRate Rate
	{
		get
		{
			return rate_;
		}
	}

	[SerializeField]
	private GMViewRate rate_;

	public void SetActiveRate(bool b_active)
	{
		rate_.gameObject.SetActive(b_active);
	}
	#endregion

	#region ---- UI -----
	public GMViewUI UI
	{
		get
		{
			return ui_;
		}
	}

	[SerializeField]
	private GMViewUI ui_;

	public void SetActiveUI(bool b_active)
	{
		ui_.gameObject.SetActive(b_active);
	}

	#endregion
	#region ---- キャンバス ----
	public Canvas Canvas
	{
		get
		{
			return canvas_;
		}
	}

	[SerializeField]
	private Canvas canvas_;

	public CanvasScaler CanvasScaler
	{
		get
		{
			return canvas_scaler_;
		}
	}

	[SerializeField]
	private CanvasScaler canvas_scaler_;
	#endregion
	#region ----   プロパティ   ----
	private const string PrefabFolder_g = "Prefab/";
	/// <summary>
	/// The #,0 format groups thousands, so 12345 is written as 12,345.
	/// </summary>
	private const string PointString_g = "得点 {0:#,0}pt";
	#endregion

	private void InitLayout()
	{
	}

	private void Awake()
	{
		InitNotify();
		InitLayout();
	}






	#region -----    イベントリスナプロパティ   -----

    /// <summary>
    /// Each relay passes its event straight through, so the card number reaches the state exactly
    /// as the deck view sent it.
    /// </summary>
    public void OnCard(int no)
    {
		notify_.OnCard(no);
    }

	public void OnEnterCard(int no)
	{
		notify_.OnEnterCard(no);
	}

	public void OnExitCard(int no)
	{
		notify_.OnExitCard(no);
	}

	public void OnDoubleUpYes()
	{
		notify_.OnDoubleUpYes();
	}

	public void OnDoubleUpNo()
	{
		notify_.OnDoubleUpNo();
	}

	public void OnBetUp()
	{
		notify_.OnBetUp();
	}

	public void OnBetDown()
	{
		notify_.OnBetDown();
	}

	public void OnDeal()
	{
		notify_.OnDeal();
	}

	public void OnTitleStart()
	{
		notify_.OnTitleStart();
	}

	public void OnContinue()
	{
		notify_.OnContinue();
	}

	#endregion
}
