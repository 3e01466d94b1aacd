/*
 * Boots the game scene. It resets the game data, starts loading sounds in a coroutine, sets the
 * view to its starting layout and fills the odds board from YakuTableAccessor. The canvas stays
 * disabled while this state runs. Execute polls b_sound_loaded_, which the coroutine's callback
 * sets, and moves to Title once the sounds are ready. Exit enables the canvas again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace GameMain
{
	/// <summary>
	/// 設定
	/// </summary>
	public class FsmSetup : GameMainController.GameMainFSMBase
	{
		private bool b_sound_loaded_;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="controller"></param>
		public FsmSetup( GameMainController controller ) : base( controller )
		{
			Transition( new FSMBase.State( trSetup ) );
		}

		/// <summary>
		/// Fsmの生成
		/// </summary>
		/// <param name="controller"></param>
		/// <returns></returns>
		static public GameMainController.GameMainFSMBase create( GameMainController controller )
		{
			return new FsmSetup( controller );
		}

		/// <summary>
		/// 表の初期化
		/// </summary>
		private void SetupOddBoard()
		{
			YakuTableAccessor table = Singleton<YakuTableAccessor>.Instance;

			foreach( string key in table.Dictionary.Keys )
			{
				// Table keys are strings parsed to ids, and row id - 1 is filled, so id 1 fills
				// the first odds row.
				int id = CastUtil.GetInt( key );
				YakuTableAccessor.Data data = table.GetData( id );

				View.Rate.SetYakuInfo( id - 1, data.Yaku, data.Point );
			}
		}

		/// <summary>
		/// サウンドの読み込み
		/// </summary>
		/// <param name="callback"></param>
		/// <returns></returns>
		private	IEnumerator SoundLoad( Callback callback )
		{
			DaemonLocator<SoundSe>.Instance.LoadSound();
			// Polls once per frame until the sound daemon reports that loading is done, then runs
			// the callback; there is no timeout.
			while( !DaemonLocator<SoundSe>.Instance.IsSoundLoaded() )
			{
				yield return null;
			}

			callback();
		}

		#region FsmBaseの実装
		/// <summary>
		/// FSM
		/// </summary>
		/// <param name="signal"></param>
		/// <returns></returns>
		private FSMBase.Signal trSetup( FSMBase.Signal signal )
		{
			switch( signal )
			{
			case FSMBase.Signal.Enter:
				#region FSMの実装
				try
				{
					//! テーブルロード
					YakuTableAccessor	yaku_table = Singleton<YakuTableAccessor>.Instance;
					CardTableAccessor	card_table = Singleton<CardTableAccessor>.Instance;
					MissionTableAccessor mission_table = Singleton<MissionTableAccessor>.Instance;
					LevelTableAccessor	level_table = Singleton<LevelTableAccessor>.Instance;
					LevelUpTableAccessor	level_up_table = Singleton<LevelUpTableAccessor>.Instance;

					GameMainData gmdata = Singleton<GameMainData>.Instance;
					gmdata.Reset();

					CardControl card_control = Singleton<CardControl>.Instance;

					//! サウンド読み込み
					{
						// Cleared first so Execute cannot move to Title until this load finishes.
						b_sound_loaded_ = false;
						Controller.StartCoroutine( SoundLoad( () =>
						{
							b_sound_loaded_ = true;
						} ) );
					}

					View.UI.SetResultActive( false );
					View.UI.SetTitleActive( true );
					View.Deck.SetHoldRootActive( false );
					View.Deck.SetGoGoRootActive( false );
					View.Deck.SetCardRootActive( false );
					View.SetActiveDoubleUp( false );
					
					SetupOddBoard();

					View.Canvas.enabled = false;
				}
				catch( Exception e )
				{
					Debug.LogError( " -> error " + e );
				}
				#endregion
				break;

			case FSMBase.Signal.Execute:
				if( b_sound_loaded_ )
				{
					Controller.changeMode( GameMainController.Mode.Title );
				}
				break;

			case FSMBase.Signal.Exit:
				View.Canvas.enabled = true;
				break;
			}

			return signal;
		}
		#endregion
	}
}
