/*
 * Prepares each new round. It clears the double-up stake, resets the card round, shows the coin
 * total, level and experience, and hides the double-up panel. It holds no state and moves to the
 * Bet mode on its first Execute signal.
 */
using UnityEngine;

namespace GameMain
{
	/// <summary>
	/// 初期
	/// </summary>
	public class FsmInit : GameMainController.GameMainFSMBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="controller"></param>
		public FsmInit( GameMainController controller ) : base( controller )
		{
			Transition( new FSMBase.State( trInit ) );
		}

		/// <summary>
		/// Fsmの生成
		/// </summary>
		/// <param name="controller"></param>
		/// <returns></returns>
		static public GameMainController.GameMainFSMBase create( GameMainController controller )
		{
			return new FsmInit( controller );
		}

		/// <summary>
		/// FSM
		/// </summary>
		/// <param name="signal"></param>
		/// <returns></returns>
		private FSMBase.Signal trInit( FSMBase.Signal signal )
		{
			switch( signal )
			{
			case FSMBase.Signal.Enter:
				{
					GameMainData gmdata = Singleton<GameMainData>.Instance;

					// Zeroed so that a stake from a finished double-up never carries into the next
					// round.
					gmdata.DupBetCoin = 0;

					CardControl card_control = Singleton<CardControl>.Instance;
					card_control.ResetRound();

					View.UI.TotalCoin = gmdata.TotalCoin;
					View.Deck.SetCardButtonInteractable( 0, true );

					View.Level.Level = (uint)gmdata.Level;
					View.Level.Exp = (uint)gmdata.Exp;

					View.SetActiveDoubleUp( false );
				}
				break;

			case FSMBase.Signal.Execute:
				Controller.changeMode( GameMainController.Mode.Bet );
				break;

			case FSMBase.Signal.Exit:
				break;
			}

			return signal;
		}
	}
}
