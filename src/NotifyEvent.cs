/*
 * Broadcasts game events, poker yaku results and coin gains to every registered INotify listener,
 * in the order the listeners were added. A listener added twice is called twice, and RemoveNotify
 * drops only its first entry.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 通知
/// </summary>
public class NotifyEvent
{
	public enum E_EVENT
	{
		PLAY_START,			//! プレイ開始
		PLAY_END,			//! プレイ終了
		POKER_PLAY_START,	//! ポーカー開始
		POKER_PLAY_END,		//! ポーカー終了
		DUP_PLAY_START,		//! ゴーゴー開始
		DUP_PLAY_END,		//! ゴーゴー終了
		DUP_COUNT,			//! ゴーゴーカウント
		DUP_WIN,			//! ゴーゴー勝利
		DUP_LOSE,			//! ゴーゴー負け
		DUP_EVEN,			//! ゴーゴー引き分け
	};

	public interface INotify
	{
		void OnGameEvent( E_EVENT evt );
		void OnPokerYaku( YakuTableAccessor.E_YAKU yaku );
		void OnGetCoin( uint get_coin );
	}


	private List<INotify>	notify_list_ = new List<INotify>();

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NotifyEvent()
	{
	}

	public void NotifyGameEvent( E_EVENT evt )
	{
		// A callback must not add or remove listeners, because changing a List during foreach
		// throws InvalidOperationException.
		foreach( var notify in notify_list_ )
		{
			notify.OnGameEvent( evt );
		}
	}

	public void NotifyPokerYaku( YakuTableAccessor.E_YAKU yaku )
	{
		foreach( var notify in notify_list_ )
		{
			notify.OnPokerYaku( yaku );
		}
	}

	public void NotifyGetCoin( uint get_coin )
	{
		foreach( var notify in notify_list_ )
		{
			notify.OnGetCoin( get_coin );
		}
	}

	public void AddNotify( INotify notify )
	{
		notify_list_.Add( notify );
	}

	public void RemoveNotify( INotify notify )
	{
		notify_list_.Remove( notify );
	}
}
