/*
 * Drives the game as a state machine in which each Mode maps to a factory that builds a
 * GameMainFSMBase state, and changeMode exits the current state before building the next. View
 * events arrive through the Notify interfaces and are forwarded unchanged to whichever state is
 * current. Before a state transition goes ahead, a coroutine shows each queued level-up notice
 * from LevelData in a dialog, and the transition resumes only after that. Awake wires up the view
 * and the event listeners, Start creates the Setup state, and Update and OnGUI pump the current
 * state every frame.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using GameMain;

public class GameMainController : 
						MonoBehaviour, 
						GameMainView.Notify,
						GMViewDeck.INotify,
						GMViewDoubleUp.INotify,
						GMViewGameOver.INotify,
						GMViewTitle.INotify,
						GMViewUI.INotify
{
	#region ----- デフォルトステート ----
	/// <summary>
	/// Every event handler here is an empty virtual, so each concrete state overrides only the
	/// events it reacts to and ignores the rest.
	/// </summary>
	public class GameMainFSMBase : FSMBase, 
									GameMainView.Notify,
									GMViewDeck.INotify,
									GMViewDoubleUp.INotify,
									GMViewGameOver.INotify,
									GMViewTitle.INotify,
									GMViewUI.INotify
	{
		public GameMainFSMBase(GameMainController controller)
		{
			Controller = controller;
		}

		protected GameMainController Controller
		{
			get;
			private set;
		}

		protected int trIdle(int signal)
		{
			return 0;
		}

		protected GameMainView View
		{
			get
			{
				return Controller.View;
			}
		}

		protected NotifyEvent Notify
		{
			get
			{
				return Controller.Notify;
			}
		}

		public virtual void updateGUI()
		{
		}

		protected void changeMode(GameMainController.Mode mode)
		{
			Controller.changeMode(mode);
		}

		protected FSMBase.Signal trWait(FSMBase.Signal signal)
		{
			return signal;
		}

		protected void cbBlank()
		{
		}

		/// <summary>
		/// When level-up notices are queued, the machine is parked and the requested transition is
		/// replayed from the dialog coroutine's callback once every notice has been shown.
		/// </summary>
		protected override FSMBase.State Transition(FSMBase.State state)
		{
			FSMBase.State next;

			if (Singleton<LevelData>.Instance.IsNotifyLevel())
			{
				next = OpenNotifyLevelDialog
				(
					()=> { base.Transition(state); }
				);
			}
			else
			{
				next = base.Transition(state);
			}

			return next;
		}

		protected FSMBase.State OpenNotifyLevelDialog(Callback callback)
		{
			Controller.StartCoroutine(NotifyLevelDialog(callback));
			// trWait hands back each signal unchanged, which holds the machine in place until the
			// callback runs.
			return base.Transition(trWait);
		}

		private IEnumerator NotifyLevelDialog(Callback callback)
		{
			LevelData level_data = Singleton<LevelData>.Instance;

			// Each notice stays open for two seconds and is followed by a 0.3 second gap, so two
			// queued notices take about 4.6 seconds before the callback.
			while (level_data.IsNotifyLevel())
			{
				LevelData.SuccessData sdata = level_data.PopNotifyLevel();
				View.NotifyLevelDialog.Open(sdata.level_, sdata.bet_coin_, sdata.bonus_coin_);

				yield return new WaitForSeconds(2.0f);
				View.NotifyLevelDialog.Close();
				
				yield return new WaitForSeconds(0.3f);				
			}

			// One extra frame passes before the deferred transition runs.
			yield return null;
			callback();
		}

		#region ----    ゲームステードのイベントリスナー   ----
		public virtual void OnCard(int no)
		{

		}

		public virtual void OnEnterCard(int no)
		{

		}

		public virtual void OnExitCard(int no)
		{

		}

		public virtual void OnDoubleUpYes()
		{

		}

		public virtual void OnDoubleUpNo()
		{

		}

		public virtual void OnBetUp()
		{
		}

		public virtual void OnBetDown()
		{
		}

		public virtual void OnDeal()
		{
		}

		public virtual void OnExit()
		{
		}

		public virtual void OnTitleStart()
		{

		}

		public virtual void OnContinue()
		{

		}
		#endregion
	}
	#endregion

	#region ----    ゲームステード    ----
	private class Idle : GameMainFSMBase
	{
		public static GameMainFSMBase create(GameMainController controller)
		{
			return new Idle(controller);
		}

		public Idle(GameMainController controller)
			: base(controller)
		{
		}
	}
	#endregion

	#region ----    プロパティ    ----
	public enum Mode
	{
		Idle,
		Setup,
		Title,
		Init,
		Bet,
		PokerDealCard,
		PokerSelectCard,
		PokerChangeCard,
		PokerResult,
		DupChallenge,
		DupDealCard,
		DupSelectCard,
		DupSelectedOpen,
		DupResult,
		GameOver,
		AdMob,

		Num,
	}

	/// <summary>
	/// create indexes this array by (int)Mode, so the entries must stay in the enum's order; Num
	/// only marks the count and has no entry.
	/// </summary>
	private readonly CreateInstance[] factoryState_ = new CreateInstance[]
	{
		Idle.create,
		FsmSetup.create,
		FsmTitle.create,
		FsmInit.create,
		FsmBet.create,
		FsmPokerDealCard.create,
		FsmPokerSelectCard.create,
		FsmPokerChangeCard.create,
		FsmPokerResult.create,
		FsmDupChallenge.create,
		FsmDupDealCard.create,
		FsmDupSelectCard.create,
		FsmDupSelectedOpen.create,
		FsmDupResult.create,
		FsmGameOver.create,
		FsmAdmob.create,
	};

	private GameMainController.GameMainFSMBase currentState_;
	public GameMainController.GameMainFSMBase CurrentState { get { return currentState_; } }

	public Mode LastMode
	{
		get;
		private set;
	}

	public Mode CurrentMode
	{
		get;
		private set;
	}

	private Callback<bool> cbEndCallback_;

	/// <summary>
	/// Resets coins and bets but leaves experience and level alone, then moves to the AdMob state.
	/// </summary>
	public void Replay()
	{
		Singleton<GameMainData>.Instance.Reset();
		changeMode(Mode.AdMob);
	}

	protected GameMainView View
	{
		get
		{
			return view_;
		}
	}

	[SerializeField]
	private GameMainView view_;

	private NotifyEvent notify_event_;
	protected NotifyEvent Notify
	{
		get
		{
			return notify_event_;
		}
	}
	#endregion


	/// <summary>
	/// The outgoing state's Exit runs before the new state is built, and LastMode keeps the mode
	/// that is being left.
	/// </summary>
	public void changeMode(Mode mode)
	{
		currentState_.Exit();
		
		LastMode = CurrentMode;
		CurrentMode = mode;

		Debug.Log("mode = " + mode);
		currentState_ = create(mode);
	}

	public void start()
	{
		// CurrentMode stays at Idle while the Setup state runs, so the first changeMode records
		// Idle as LastMode.
		CurrentMode = Mode.Idle;
		currentState_ = create(Mode.Setup);
	}

	/// <summary>
	/// Reports false to the end callback, but only when one has been set through SetEndNotify.
	/// </summary>
	public void end()
	{
		if (cbEndCallback_ != null)
		{
			cbEndCallback_(false);
		}
	}

	public void update()
	{
		if (currentState_ != null)
		{
			currentState_.Update();
		}
	}

	public void updateGUI()
	{
		if (currentState_ != null)
		{
			currentState_.updateGUI();
		}
	}

	private void SetEndNotify(Callback<bool> cbEnd)
	{
		cbEndCallback_ = cbEnd;
	}

	private GameMainController.GameMainFSMBase create(Mode mode)
	{
		return factoryState_[(int)mode](this);
	}

	private delegate GameMainFSMBase CreateInstance(GameMainController controller);

	/// <summary>
	/// Awake runs before Start, so the view already forwards events here and LevelData already has
	/// its views when the first state is created.
	/// </summary>
	private void Awake()
	{
		view_.SetNotify(this);

		// The event hub must exist before listeners are added to it through Notify.
		notify_event_ = new NotifyEvent();

		Notify.AddNotify(Singleton<LevelData>.Instance);
		Notify.AddNotify(Singleton<MissionData>.Instance);
		Notify.AddNotify(Singleton<StatisticsData>.Instance);
		Singleton<LevelData>.Instance.SetView(
			view_.Level, 
			view_.UI
		);
	}

	private void Start()
	{
		start();
	}

	private void Update()
	{
		update();	
	}

	private void OnGUI()
	{
		// The GUI matrix is swapped while the current state draws and is restored afterwards.
		Matrix4x4 mbk = AppWrapper.SetupGUIMatrix();
		updateGUI();
		AppWrapper.ResumeGUIMatrix(mbk);
	}

	#region -----     GameMainView.Notify のインプリ      -----
    /// <summary>
    /// Each handler forwards to the current state, so CurrentState must already be set, which Start
    /// does.
    /// </summary>
    public void OnCard(int no)
    {
		CurrentState.OnCard(no);
    }

	public void OnEnterCard(int no)
	{
		CurrentState.OnEnterCard(no);
	}

	public void OnExitCard(int no)
	{
		CurrentState.OnExitCard(no);
	}

	public void OnDoubleUpYes()
	{
		CurrentState.OnDoubleUpYes();
	}

	public void OnDoubleUpNo()
	{
		CurrentState.OnDoubleUpNo();
	}

	public void OnBetUp()
	{
		CurrentState.OnBetUp();
	}

	public void OnBetDown()
	{
		CurrentState.OnBetDown();
	}

	public void OnDeal()
	{
		CurrentState.OnDeal();
	}

	public void OnExit()
	{
		CurrentState.OnExit();
	}

	public void OnTitleStart()
	{
		CurrentState.OnTitleStart();
	}

	public void OnContinue()
	{
		CurrentState.OnContinue();
	}

	#endregion
}
