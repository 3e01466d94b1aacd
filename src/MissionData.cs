/*
 * Tracks mission progress from game notifications and queues each mission that is completed. As a
 * NotifyEvent listener it counts poker wins, double-up wins and E_YAKU results, and checks the
 * mission table after each update. Each success goes into success_mission_ and is tallied in
 * mission_count_. Callers check IsSuccessMission and then take results with PopMission, in the
 * order they were completed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ミッションデータ
/// </summary>
public class MissionData : NotifyEvent.INotify
{
	private uint				win_count_;
	private uint				dup_win_count_;
	private uint				win_coin_num_;
	private uint[]				yaku_count_ = new uint[(int)YakuTableAccessor.E_YAKU.NUM];
	private uint[]				mission_count_ = new uint[(int)MissionTableAccessor.E_MISSION.NUM];

	private Queue<MissionTableAccessor.E_MISSION>	success_mission_ = new Queue<MissionTableAccessor.E_MISSION>();

	private bool b_poker_play_;
	private bool b_dup_play_;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MissionData()
	{
		Reset();
	}

	/// <summary>
	/// 成功したミッションを取り出す
	/// </summary>
	/// <returns></returns>
	public MissionTableAccessor.E_MISSION PopMission()
	{
		// Queue.Dequeue throws InvalidOperationException on an empty queue, so call
		// IsSuccessMission first.
		return success_mission_.Dequeue();
	}

	/// <summary>
	/// 成功したミッションがあるか
	/// </summary>
	/// <returns></returns>
	public bool IsSuccessMission()
	{
		return ( success_mission_.Count > 0 );
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Reset()
	{
		// Clears every counter and play flag, but leaves success_mission_ as it is.
		win_count_ = 0;

		dup_win_count_ = 0;

		win_coin_num_ = 0;

		for( int cnt = 0; cnt < yaku_count_.Length; ++cnt )
		{
			yaku_count_[cnt] = 0;
		}

		for( int cnt = 0; cnt < mission_count_.Length; ++cnt )
		{
			mission_count_[cnt] = 0;
		}

		b_poker_play_ = false;
		b_dup_play_ = false;
	}

	private void PushSuccessMission( MissionTableAccessor.E_MISSION mission )
	{
		success_mission_.Enqueue( mission );
		// Indexed by mission id, so every id pushed must be below E_MISSION.NUM.
		mission_count_[(int)mission]++;
	}

	private void UpdateWinCoin( uint get_coin )
	{
		MissionTableAccessor table = Singleton< MissionTableAccessor >.Instance;

		// Picks the one mission with the largest CoinCount threshold that get_coin reaches. With
		// thresholds 100, 500 and 1000, a gain of 600 picks the 500 mission. Rows with a zero
		// threshold are skipped, and of equal thresholds the first row seen stays.
		uint win_coin_num = 0;
		MissionTableAccessor.E_MISSION mission = MissionTableAccessor.E_MISSION.INVALID;
		foreach( string key in table.Dictionary.Keys )
		{
			int mission_id = CastUtil.GetInt( key );
			uint coin_count = (uint)table.GetData( mission_id ).CoinCount;

			if( ( coin_count > 0 ) && ( get_coin >= coin_count ) )
			{
				if( win_coin_num < coin_count )
				{
					mission = (MissionTableAccessor.E_MISSION)mission_id;
					win_coin_num = coin_count;
				}
			}
		}

		if( mission != MissionTableAccessor.E_MISSION.INVALID )
		{
			PushSuccessMission( mission );
		}
	}

	private void IncWinCount()
	{
		win_count_++;

		MissionTableAccessor table = Singleton< MissionTableAccessor >.Instance;
		foreach( string key in table.Dictionary.Keys )
		{
			int mission_id = CastUtil.GetInt( key );
			int count = table.GetData( mission_id ).WinCount;

			// Only an exact match fires, so a win-count mission fires once as the count reaches
			// it, and the break allows one mission per win.
			if( ( count > 0 ) && ( win_count_ == (uint)count ) )
			{
				PushSuccessMission( (MissionTableAccessor.E_MISSION)mission_id );
				break;
			}
		}
	}

	private void IncWinDupCount()
	{
		dup_win_count_++;

		MissionTableAccessor table = Singleton< MissionTableAccessor >.Instance;
		foreach( string key in table.Dictionary.Keys )
		{
			int mission_id = CastUtil.GetInt( key );
			int count = table.GetData( mission_id ).DoubleUp;

			// There is no break here, so every double-up mission whose count equals the current
			// run fires. The run count restarts at DUP_PLAY_START.
			if( ( count > 0 ) && ( dup_win_count_ == (uint)count ) )
			{
				PushSuccessMission( (MissionTableAccessor.E_MISSION)mission_id );
			}
		}
	}

	private void IncYakuCount( YakuTableAccessor.E_YAKU yaku )
	{
		yaku_count_[(int)yaku]++;

		
		MissionTableAccessor.E_MISSION mission;
		// Only these five E_YAKU values map to a mission; other values only raise yaku_count_.
		switch( yaku )
		{
		case YakuTableAccessor.E_YAKU.ROYAL_STRAIGHT_FLUSH:		mission = MissionTableAccessor.E_MISSION.YAKU_RSF;			break;
		case YakuTableAccessor.E_YAKU.FIVE_CARD:				mission = MissionTableAccessor.E_MISSION.YAKU_FIVECARD;		break;
		case YakuTableAccessor.E_YAKU.STRAIGHT_FLUSH:			mission = MissionTableAccessor.E_MISSION.YAKU_SF;			break;
		case YakuTableAccessor.E_YAKU.FOUR_CARD:				mission = MissionTableAccessor.E_MISSION.YAKU_FOURCARD;		break;
		case YakuTableAccessor.E_YAKU.FULL_HOUSE:				mission = MissionTableAccessor.E_MISSION.YAKU_FULLHOUSE;	break;
		default:												mission = MissionTableAccessor.E_MISSION.INVALID;			break;
		}
		if( mission != MissionTableAccessor.E_MISSION.INVALID )
		{
			PushSuccessMission( mission );
		}
	}


	#region INotifyの実装
	public void OnGameEvent( NotifyEvent.E_EVENT evt )
	{
		switch( evt )
		{
		case NotifyEvent.E_EVENT.PLAY_START:			break;
		case NotifyEvent.E_EVENT.PLAY_END:				break;
		case NotifyEvent.E_EVENT.POKER_PLAY_START:		b_poker_play_ = true;							break;
		case NotifyEvent.E_EVENT.POKER_PLAY_END:		b_poker_play_ = false;							break;
		case NotifyEvent.E_EVENT.DUP_PLAY_START:		b_dup_play_ = true;		dup_win_count_ = 0;		break;
		case NotifyEvent.E_EVENT.DUP_PLAY_END:			b_dup_play_ = false;							break;
		case NotifyEvent.E_EVENT.DUP_WIN:				IncWinDupCount();								break;
		}
	}

	public void OnPokerYaku( YakuTableAccessor.E_YAKU yaku )
	{
		// A reported yaku counts as a poker win before its own mission check, so one hand can
		// queue a win-count mission and a yaku mission together.
		IncWinCount();
		IncYakuCount( yaku );
	}

	public void OnGetCoin( uint get_coin )
	{
		UpdateWinCoin( get_coin );
	}
	#endregion
}
