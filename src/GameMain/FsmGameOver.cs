/*
 * Shows the game over panel and waits for the continue button, then lets a short delay pass before
 * the controller replays. OnContinue only arms is_continue_ and zeroes the timer. Execute then
 * adds each frame's time until the total exceeds delay_time_g.
 */
using UnityEngine;

namespace GameMain
{
	/// <summary>
	/// ゲームオーバー
	/// </summary>
	public class FsmGameOver : GameMainController.GameMainFSMBase
	{
		private const float delay_time_g = 0.5f;	//! 次のゲームまでの間隔

		private bool is_continue_;		//! コンティニュー
		private float delta_time_;		//! 経過時間

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="controller"></param>
		public FsmGameOver( GameMainController controller ) : base( controller )
		{
			Transition( new FSMBase.State( trGameOver ) );
		}

		/// <summary>
		/// Fsmの生成
		/// </summary>
		/// <param name="controller"></param>
		/// <returns></returns>
		static public GameMainController.GameMainFSMBase create( GameMainController controller )
		{
			return new FsmGameOver( controller );
		}

		/// <summary>
		/// FSM
		/// </summary>
		/// <param name="signal"></param>
		/// <returns></returns>
		private FSMBase.Signal trGameOver( FSMBase.Signal signal )
		{
			switch( signal )
			{
			case FSMBase.Signal.Enter:
				View.GameOver.Open();
				is_continue_ = false;
				break;

			case FSMBase.Signal.Execute:
				if( is_continue_ )
				{
					delta_time_ += Time.deltaTime;
					//! 経過時間を超えたら
					if( delta_time_ > delay_time_g )
					{
						// Clearing is_continue_ right after Replay stops later frames from calling
						// it again. At 60 fps the call comes on about the 31st frame after the
						// press.
						Controller.Replay();
						is_continue_ = false;
					}
				}
				break;

			case FSMBase.Signal.Exit:
				View.GameOver.Close();
				break;
			}

			return signal;
		}

		#region FSMの実装
		/// <summary>
		/// コンティニューボタンを押した時
		/// </summary>
		public override void OnContinue()
		{
			DaemonLocator<SoundSe>.Instance.Play( SoundSe.Id.Press_START );
			is_continue_ = true;
			delta_time_ = 0f;
		}
		#endregion
	}
}
