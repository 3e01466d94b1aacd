/*
 * Plays the title sequence and waits for the start button before moving to Init. Enter switches
 * the canvas scaler to the title resolution, hides every title part and starts TitleEffect. That
 * coroutine fades in the background, logo and effect, then blinks the start button until
 * OnTitleStart sets b_title_effect_. It blinks faster for one second, restores the default
 * resolution, and calls back to change mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace GameMain
{
	/// <summary>
	/// タイトル
	/// </summary>
	public class FsmTitle : GameMainController.GameMainFSMBase
	{
		private bool b_title_effect_;			//! タイトルの演出中か
		private bool b_title_effect_end_;		//! タイトルの演出を終わったか

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="controller"></param>
		public FsmTitle( GameMainController controller ) : base( controller )
		{
			Transition( new FSMBase.State( trTitle ) );
		}

		/// <summary>
		/// Fsmの生成
		/// </summary>
		/// <param name="controller"></param>
		/// <returns></returns>
		static public GameMainController.GameMainFSMBase create( GameMainController controller )
		{
			return new FsmTitle( controller );
		}

		/// <summary>
		/// タイトルの演出
		/// </summary>
		/// <param name="callback">終了後のコールバック</param>
		/// <returns></returns>
		private IEnumerator TitleEffect( Callback callback )
		{
			SoundSe Se = DaemonLocator<SoundSe>.Instance;

			int block_count = 0;

			//! 数フレーム待つ
			block_count = 3;
			// The pre-decrement makes the loop yield twice (3 to 2, then 2 to 1) and exit at 0, so
			// block_count is zero when the fades begin.
			while( --block_count > 0 )
			{
				yield return null;
			}

			//! タイトルの背景
			GameObject gm = View.Title.TitleBack.gameObject;
			gm.GetComponent<CanvasGroup>().alpha = 0;
			gm.SetActive( true );
			// Each tween raises block_count before it starts and lowers it in its oncomplete
			// callback. Delays of 0.3 s and 0.9 s make the three fades run one after another.
			block_count++;
			iTween.ValueTo( View.Title.TitleBack.gameObject, iTween.Hash( 
					"from",		0f,
					"to",		1f,
					"time",		0.3f,
					"onupdate",	(Action<object>)((value) =>
					{
						View.Title.TitleBack.gameObject.GetComponent<CanvasGroup>().alpha = (float)value;
					}),
					"oncomplete",(Action)(() =>
					{
						block_count--;
					}) ) );

			//! タイトルロゴ
			gm = View.Title.Logo.gameObject;
			gm.GetComponent<CanvasGroup>().alpha = 0;
			gm.SetActive( true );
			block_count++;
			iTween.ValueTo( View.Title.TitleBack.gameObject, iTween.Hash( 
					"delay",	0.3f,
					"from",		0f,
					"to",		1f,
					"time",		0.6f,
					"onupdate",	(Action<object>)((value) =>
					{
						View.Title.Logo.gameObject.GetComponent<CanvasGroup>().alpha = (float)value;
					}),
					"oncomplete",(Action)(() =>
					{
						block_count--;
					}) ) );

			//! タイトルエフェクト
			gm = View.Title.TitleEffect.gameObject;
			gm.GetComponent<CanvasGroup>().alpha = 0;
			gm.SetActive( true );
			block_count++;
			iTween.ValueTo( View.Title.TitleBack.gameObject, iTween.Hash( 
					"delay",	0.9f,
					"from",		0f,
					"to",		1f,
					"time",		0.6f,
					"easetype",	iTween.EaseType.easeInQuad,
					"onupdate",	(Action<object>)((value) =>
					{
						View.Title.TitleEffect.gameObject.GetComponent<CanvasGroup>().alpha = (float)value;
					}),
					"oncomplete",(Action)(() =>
					{
						block_count--;
					}) ) );

			//! 演出用のスレッドが終了するまで待つ
			while( block_count > 0 )
			{
				yield return null;
			}

			View.Title.Company.gameObject.SetActive( true );
			b_title_effect_end_ = true;

			float time = 0;
			bool b_active = false;
			gm = View.Title.StartButton.gameObject;
			while( !b_title_effect_ )
			{
				time += Time.deltaTime;

				//! 1秒間隔で表示、非表示を繰り返す
				bool bact = (((int)time&1)==1 ) ? true : false;
				if( b_active != bact )
				{
					gm.SetActive( bact );
					b_active = bact;
				}

				yield return null;
			}

			Se.Play( SoundSe.Id.Press_START );

			time = 0;
			while( time < 1 )
			{
				time += Time.deltaTime;

				//! 100ms間隔で表示、非表示を繰り返す
				bool bact = (((int)(time*10)&1)==1 ) ? true : false;
				if( b_active != bact )
				{
					gm.SetActive( bact );
					b_active = bact;
				}

				yield return null;
			}

			//! タイトル解除
			View.Title.TitleBack.gameObject.SetActive( false );
			View.Title.Logo.gameObject.SetActive( false );
			View.Title.TitleEffect.gameObject.SetActive( false );
			View.Title.Company.gameObject.SetActive( false );
			View.Title.StartButton.gameObject.SetActive( false );

			// Undoes the title resolution that Enter set, before control goes back to the
			// callback.
			View.CanvasScaler.referenceResolution = new Vector2( Const.SCREEN_DEFAULT_W, Const.SCREEN_DEFAULT_H );

			yield return null;

			callback();
		}

		/// <summary>
		/// FSM
		/// </summary>
		/// <param name="signal"></param>
		/// <returns></returns>
		private FSMBase.Signal trTitle( FSMBase.Signal signal )
		{
			switch( signal )
			{
			case FSMBase.Signal.Enter:
				b_title_effect_ = false;
				b_title_effect_end_ = false;

				View.CanvasScaler.referenceResolution = new Vector2( Const.SCREEN_TITLE_W, Const.SCREEN_TITLE_H );
				View.Title.gameObject.SetActive( true );
				View.Title.TitleBack.gameObject.SetActive( false );
				View.Title.Logo.gameObject.SetActive( false );
				View.Title.TitleEffect.gameObject.SetActive( false );
				View.Title.Company.gameObject.SetActive( false );
				View.Title.StartButton.gameObject.SetActive( false );

				//! タイトルの演出
				Controller.StartCoroutine( TitleEffect(
					() =>
					{
						Controller.changeMode( GameMainController.Mode.Init );
					} ) );
				break;

			case FSMBase.Signal.Execute:
				break;

			case FSMBase.Signal.Exit:
				View.Title.gameObject.SetActive( false );
				break;
			}

			return signal;
		}

		#region FSMの実装
		/// <summary>
		/// タイトルの演出中にスタートボタンを押したら
		/// </summary>
		public override void OnTitleStart()
		{
			// Presses made during the fade-ins are dropped; the start signal counts only once the
			// blinking has begun.
			if( b_title_effect_end_ )
			{
				b_title_effect_ = true;
			}
		}
		#endregion
	}
}
