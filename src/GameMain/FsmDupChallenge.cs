/*
 * Offers the double-up choice and shows the coins at stake from the shared DupBetCoin. Choosing
 * yes reports DUP_COUNT and moves to the double-up deal. Choosing no banks the stake, ends the
 * round and returns to Init.
 */
using UnityEngine;

namespace GameMain
{
	/// <summary>
	/// ダブルアップ
	/// </summary>
	public class FsmDupChallenge : GameMainController.GameMainFSMBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="controller"></param>
		public FsmDupChallenge( GameMainController controller ) : base( controller )
		{
			Transition( new FSMBase.State( trDupChallenge ) );
		}

		/// <summary>
		/// Fsmの生成
		/// </summary>
		/// <param name="controller"></param>
		/// <returns></returns>
		static public GameMainController.GameMainFSMBase create( GameMainController controller )
		{
			return new FsmDupChallenge( controller );
		}

		/// <summary>
		/// FSM
		/// </summary>
		/// <param name="signal"></param>
		/// <returns></returns>
		private FSMBase.Signal trDupChallenge( FSMBase.Signal signal )
		{
			switch( signal )
			{
			case FSMBase.Signal.Enter:
				{
					View.SetActiveRate( false );
					View.SetActiveDoubleUp( true );
					View.DoubleUp.SetSelectActive( true );
					View.DoubleUp.SetWonCoin( Singleton<GameMainData>.Instance.DupBetCoin );
				}
				break;

			case FSMBase.Signal.Execute:
				break;

			case FSMBase.Signal.Exit:
				break;
			}

			return signal;
		}

		#region FSMの実装
		/// <summary>
		/// ダブルアップで進む
		/// </summary>
		public override void OnDoubleUpYes()
		{
			View.DoubleUp.SetGoodLuckActive( true );

			DaemonLocator<SoundSe>.Instance.Play( SoundSe.Id.Press_START );
			Notify.NotifyGameEvent( NotifyEvent.E_EVENT.DUP_COUNT );

			Controller.changeMode( GameMainController.Mode.DupDealCard );
		}

		/// <summary>
		/// ダブルアップをやめた時
		/// </summary>
		public override void OnDoubleUpNo()
		{
			GameMainData gmdata = Singleton<GameMainData>.Instance;
			// Declining adds the whole stake to the total and reports it to every registered
			// listener as a coin gain.
			gmdata.TotalCoin += gmdata.DupBetCoin;
			Notify.NotifyGetCoin( (uint)gmdata.DupBetCoin );

			// DUP_PLAY_END closes the double-up run (statistics data records its win streak on
			// it), and PLAY_END then marks the end of the round.
			Notify.NotifyGameEvent( NotifyEvent.E_EVENT.DUP_PLAY_END );
			Notify.NotifyGameEvent( NotifyEvent.E_EVENT.PLAY_END );

			DaemonLocator<SoundSe>.Instance.Play( SoundSe.Id.Press_START2 );

			// Hides the result and every card area so that Init starts from an empty table.
			View.UI.SetResultActive( false );
			View.Deck.SetHoldRootActive( false );
			View.Deck.SetGoGoRootActive( false );
			View.Deck.SetCardRootActive( false );
			Controller.changeMode( GameMainController.Mode.Init );
		}
		#endregion
	}
}
