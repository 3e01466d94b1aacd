/*
 * Keeps play statistics from NotifyEvent callbacks. It counts plays, poker wins by yaku, coin
 * totals and maxima, double-up rounds and double-up win streaks. Reset is private and runs only
 * from the constructor.
 */
using UnityEngine;

/// <summary>
/// 統計情報データ
/// </summary>
public class StatisticsData : NotifyEvent.INotify
{
	private uint		play_count_;					//! プレイ回数
	private uint		win_count_;						//! ポーカーで勝利した数
	private uint		dup_count_;						//! ゴーゴー回数
	private uint		win_coin_num_;					//! ポーカーで勝利して獲得したコインの数
	private uint		win_coin_max_;					//! ポーカーで勝利してで獲得したコインの最大値
	private uint		dup_win_count_;					//! ゴーゴーで勝利カ数
	private uint		dup_winning_count_;				//! ゴーゴー連勝数
	private uint		dup_win_max_;
	private uint[]		yaku_count_ = new uint[(int)YakuTableAccessor.E_YAKU.NUM];	//! 役ごとの数

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public StatisticsData()
	{
		Reset();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Reset()
	{
		play_count_ = 0;

		win_count_ = 0;
		dup_count_ = 0;
		win_coin_num_ = 0;
		win_coin_max_ = 0;

		dup_win_count_ = 0;
		dup_winning_count_ = 0;
		dup_win_max_ = 0;


		for( int cnt = 0; cnt < yaku_count_.Length; ++cnt )
		{
			yaku_count_[cnt] = 0;
		}
	}

	private void IncGoGoCount()
	{
		dup_count_++;
	}

	private void GoGoWinRate()
	{
	}


	#region INotifyの実装
	public void OnGameEvent( NotifyEvent.E_EVENT evt )
	{
		switch( evt )
		{
		case NotifyEvent.E_EVENT.PLAY_START:			play_count_++;															break;
		case NotifyEvent.E_EVENT.PLAY_END:				break;
		case NotifyEvent.E_EVENT.POKER_PLAY_START:		break;
		case NotifyEvent.E_EVENT.POKER_PLAY_END:		break;
		// The current streak is held in dup_winning_count_. DUP_WIN raises it and DUP_LOSE zeroes
		// it. DUP_PLAY_END folds it into the best streak and the win total, then clears it; for
		// example, win, win, end adds 2 wins and makes the best at least 2.
		case NotifyEvent.E_EVENT.DUP_PLAY_START:		dup_winning_count_ = 0;													break;
		case NotifyEvent.E_EVENT.DUP_PLAY_END:
			if( dup_winning_count_ > dup_win_max_ )
			{
				dup_win_max_ = dup_winning_count_;
			}
			dup_win_count_ += dup_winning_count_;
			dup_winning_count_ = 0;
			GoGoWinRate();
			break;

		case NotifyEvent.E_EVENT.DUP_COUNT:				IncGoGoCount();															break;
		case NotifyEvent.E_EVENT.DUP_WIN:				dup_winning_count_++;	GoGoWinRate();									break;
		case NotifyEvent.E_EVENT.DUP_LOSE:				dup_winning_count_ = 0;													break;
		case NotifyEvent.E_EVENT.DUP_EVEN:																						break;
		}
	}

	public void OnPokerYaku( YakuTableAccessor.E_YAKU yaku )
	{
		yaku_count_[(int)yaku]++;
		win_count_++;
	}

	public void OnGetCoin( uint get_coin )
	{
		// Adds each gain to the running total and keeps the largest single gain; gains of 50 then
		// 30 leave 80 and 50.
		win_coin_num_ += get_coin;
		if( win_coin_max_ < get_coin )
		{
			win_coin_max_ = get_coin;
		}
	}
	#endregion
}
