/*
 * Shows an interstitial ad and returns the game to the Init mode once the ad reports that it has
 * finished. The ad's end callback only sets is_end_. The per-frame Execute signal polls that flag,
 * so the mode change always happens inside the state machine and never inside the ad callback.
 */
using UnityEngine;

namespace GameMain
{
	/// <summary>
	/// AdMobを表示する
	/// </summary>
	public class FsmAdmob : GameMainController.GameMainFSMBase
	{
		private bool is_end_;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="controller"></param>
		public FsmAdmob( GameMainController controller ) : base( controller )
		{
			Transition( new FSMBase.State( trAdmob ) );
		}

		/// <summary>
		/// Fsmの生成
		/// </summary>
		/// <param name="controller"></param>
		/// <returns></returns>
		static public GameMainController.GameMainFSMBase create( GameMainController controller )
		{
			return new FsmAdmob( controller );
		}

		/// <summary>
		/// FSM
		/// </summary>
		/// <param name="signal"></param>
		/// <returns></returns>
		private FSMBase.Signal trAdmob( FSMBase.Signal signal )
		{
			switch( signal )
			{
			case FSMBase.Signal.Enter:
				// The flag is cleared before the callback is registered, so a flag left over from
				// an earlier ad cannot end this one at once.
				is_end_ = false;
				View.Admob.SetEndCallback( () => { is_end_ = true; } );
				View.Admob.displayInterstitial();
				break;

			case FSMBase.Signal.Execute:
				if( is_end_ )
				{
					Controller.changeMode( GameMainController.Mode.Init );
				}
				break;

			case FSMBase.Signal.Exit:
				break;
			}

			return signal;
		}
	}
}
