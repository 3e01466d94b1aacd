/*
 * Runs the betting step before a poker hand. It restores the last bet and lets the up and down
 * buttons move it one coin at a time. On deal it deducts the bet and moves to card dealing.
 * UpdateBetButton holds bet_coin_ within its limits and refreshes the buttons and the rate board
 * cursor. Enter calls it with zero so that the restored bet is clamped and shown before any press.
 */
using UnityEngine;

namespace GameMain
{
	/// <summary>
	/// コイン
	/// </summary>
	public class FsmBet : GameMainController.GameMainFSMBase
	{
		/// <summary>
		/// Step applied on each press; a bet below it also disables the down button.
		/// </summary>
		private const int btn1_g = 1;
		private int total_coin_;
		private int bet_coin_;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="controller"></param>
		public FsmBet( GameMainController controller ) : base( controller )
		{
			Transition( new FSMBase.State( trBet ) );
		}

		/// <summary>
		/// Fsmの生成
		/// </summary>
		/// <param name="controller"></param>
		/// <returns></returns>
		static public GameMainController.GameMainFSMBase create( GameMainController controller )
		{
			return new FsmBet( controller );
		}

		/// <summary>
		/// ボタンの状態更新
		/// </summary>
		private void UpdateBetButton( int dcoin )
		{
			// Only the first bound that fails is applied. For example, with min 1, max 10 and 5
			// coins held, a bet of 5 plus one gives 6, passes the min and max tests, and is then
			// cut back to 5.
			int bet_coin = bet_coin_ + dcoin;

			GameMainData gmdata = Singleton<GameMainData>.Instance;

			if( bet_coin < gmdata.MinBetCoin )
			{
				bet_coin = gmdata.MinBetCoin;
			}
			else if( bet_coin > gmdata.MaxBetCoin )
			{
				bet_coin = gmdata.MaxBetCoin;
			}
			else if( total_coin_ < bet_coin )
			{
				bet_coin = total_coin_;
			}
			bet_coin_ = bet_coin;

			// Down is off at the minimum bet; up is off at the maximum or when the bet uses every
			// held coin, as in the example above.
			bool b_up = true;
			bool b_down = true;
			if( bet_coin == gmdata.MinBetCoin )
			{
				b_down = false;
			}
			else if( bet_coin < btn1_g )
			{
				b_down = false;
			}
			if( bet_coin == gmdata.MaxBetCoin )
			{
				b_up = false;
			}
			else if( bet_coin == total_coin_ )
			{
				b_up = false;
			}

			View.UI.SetUpButtonInteractable( b_up );
			View.UI.SetDownButtonInteractable( b_down );
			View.UI.SelectBetCoin = bet_coin_;
			View.Rate.SetCursorBet( bet_coin_ );
		}

		#region FMSの実装
		/// <summary>
		/// FSM
		/// </summary>
		/// <param name="signal"></param>
		/// <returns></returns>
		private FSMBase.Signal trBet( FSMBase.Signal signal )
		{
			switch( signal )
			{
			case FSMBase.Signal.Enter:
				{
					GameMainData gmdata = Singleton<GameMainData>.Instance;

					// The upper limit is read again from the level table on each entry, so a level
					// change takes effect here.
					gmdata.MaxBetCoin = Singleton<LevelTableAccessor>.Instance.GetData( gmdata.Level ).Bet;

					total_coin_ = gmdata.TotalCoin;

					// A bet saved from an earlier hand is reused but capped at the coins now held;
					// with no saved bet the minimum is used.
					if( gmdata.BetCoin > 0 )
					{
						if( gmdata.BetCoin < total_coin_ )
						{
							bet_coin_ = gmdata.BetCoin;
						}
						else
						{
							bet_coin_ = total_coin_;
						}
					}
					else
					{
						bet_coin_ = gmdata.MinBetCoin;
					}

					View.UI.SetBetButtonActive( true );
					View.SetActiveRate( true );
					View.Rate.Reset( total_coin_ );

					UpdateBetButton( 0 );
					View.UI.SetDealButtonActive( true );
					View.UI.SetDealButtonInteractable( true );
				}
				break;

			case FSMBase.Signal.Execute:
				break;

			case FSMBase.Signal.Exit:
				View.UI.SetBetButtonActive( false );
				View.UI.SetDealButtonInteractable( false );
				break;
			}

			return signal;
		}

		/// <summary>
		/// コインボタンの＋を押した時
		/// </summary>
		public override void OnBetUp()
		{
			DaemonLocator<SoundSe>.Instance.Play( SoundSe.Id.button_on );
			UpdateBetButton( btn1_g );
		}
		
		/// <summary>
		/// コインボタンの－を押した時
		/// </summary>
		public override void OnBetDown()
		{
			DaemonLocator<SoundSe>.Instance.Play( SoundSe.Id.button_on );
			UpdateBetButton( -btn1_g );
		}
		
		/// <summary>
		/// カード配る
		/// </summary>
		public override void OnDeal()
		{
			GameMainData gmdata = Singleton<GameMainData>.Instance;

			// The bet leaves the total here, before dealing, and both values go back to the shared
			// game data for later states to read.
			total_coin_ -= bet_coin_;
			gmdata.TotalCoin = total_coin_;
			gmdata.BetCoin = bet_coin_;
			View.UI.TotalCoin = total_coin_;

			DaemonLocator<SoundSe>.Instance.Play( SoundSe.Id.Press_START );
			Notify.NotifyGameEvent( NotifyEvent.E_EVENT.PLAY_START );
			Controller.changeMode( GameMainController.Mode.PokerDealCard );
		}

		public override void OnExit()
		{
		}
		#endregion
	}
}
