/*
 * Turns game events into experience and level-ups. Poker and double-up endings add experience from
 * the level-up table row for the current bet, and each poker hand adds that hand's own experience.
 * UpdateExp caps experience, steps the level up one row at a time while collecting bonus coins and
 * the highest bet limit, and queues a notice that GameMainController's states later show in a
 * dialog. The level and UI views must be supplied through SetView before any experience is added.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelData : NotifyEvent.INotify
{
	private GameMain.GMViewLevel level_view_;
	private GameMain.GMViewUI ui_view_;

	public class SuccessData
	{
		public SuccessData(int level, int bet_coin, int bonus_coin)
		{
			level_ = level;
			bet_coin_ = bet_coin;
			bonus_coin_ = bonus_coin;
		}

		public int level_;
		public int bet_coin_;
		public int bonus_coin_;
	}

	private int exp_max_;

	private Queue<SuccessData> notify_level_ = new Queue<SuccessData>();

	public SuccessData PopNotifyLevel()
	{
		return notify_level_.Dequeue();
	}

	public bool IsNotifyLevel()
	{
		return (notify_level_.Count > 0);
	}

	public LevelData()
	{
		Reset();
	}

	public void SetView(GameMain.GMViewLevel level_view, GameMain.GMViewUI ui_view)
	{
		level_view_ = level_view;
		ui_view_ = ui_view;
	}

	private void Reset()
	{
		GameMainData data = Singleton<GameMainData>.Instance;

		// The cap is read only once, at construction, from the GameMainData singleton.
		exp_max_ = data.ExpMax;
	}

	private void PushNotifyLevel(int level, int bet_coin, int bonus_coin)
	{
		notify_level_.Enqueue(new SuccessData(level, bet_coin, bonus_coin));
	}

	private void UpdateExp(int add_exp)
	{
		GameMainData data = Singleton<GameMainData>.Instance;
		data.Exp += add_exp;

		// Experience is clamped to the largest Upper in the level table.
		if (exp_max_ < data.Exp)
		{
			data.Exp = exp_max_;
		}

		LevelTableAccessor levelTable = Singleton<LevelTableAccessor>.Instance;
		LevelTableAccessor.Data levelData = levelTable.GetDataFromExp(data.Exp);
		// This branch runs only when the new experience reaches a higher level. Bonus coins are
		// added, and a notice is queued when there is a bonus or a bet above the current
		// MaxBetCoin; otherwise the bet is reported as 0. MaxBetCoin itself is not changed here.
		if (data.Level < levelData.Id)
		{
			int add_coin = 0;
			int max_bet = 0;

			// 何らかの理由でコインをRewardする可能性があるので、loopとする
			while (data.Level < levelData.Id)
			{
				// For example, at level 2 with experience now mapping to level 4, rows 3 and 4 are
				// read. With bonuses of 5 and 0, bets of 0 and 15, and a MaxBetCoin of 10, this
				// adds 5 coins and queues level 4, bet 15, bonus 5.
				LevelTableAccessor.Data stepData = levelTable.GetData(data.Level + 1);
				if (stepData.Bonus > 0)
				{
					add_coin += stepData.Bonus;
				}				
		
				if (stepData.Bet > 0)
				{
					if (max_bet < stepData.Bet)
					{
						max_bet = stepData.Bet;
					}
				}

				data.Level++;
			}

			// ボーナスコインを足す
			data.TotalCoin += add_coin;

			// ボーナスがあった、または賭けMAXコインが増えた
			if (add_coin > 0 || max_bet > data.MaxBetCoin)
			{
				// 通知リストへ登録
				PushNotifyLevel(data.Level, (max_bet > data.MaxBetCoin) ? max_bet : 0, add_coin);
			}

			level_view_.Level = (uint)data.Level;
		}

		level_view_.Level = (uint)data.Level;
		level_view_.Exp = (uint)data.Exp;

		ui_view_.TotalCoin = data.TotalCoin;
	}

	public void OnGameEvent(NotifyEvent.E_EVENT evt)
	{
		LevelUpTableAccessor levelUpTable =
			Singleton<LevelUpTableAccessor>.Instance;
		// The row is looked up for every event, including events that ignore it.
		LevelUpTableAccessor.Data levelUpData =
			levelUpTable.GetData(Singleton<GameMainData>.Instance.BetCoin);

		switch (evt)
		{
			case NotifyEvent.E_EVENT.PLAY_START:
				break;
			case NotifyEvent.E_EVENT.PLAY_END:
				break;
			case NotifyEvent.E_EVENT.POKER_PLAY_START:
				break;
			case NotifyEvent.E_EVENT.POKER_PLAY_END:
				UpdateExp(levelUpData.Poker);
				break;
			case NotifyEvent.E_EVENT.DUP_PLAY_START:
				break;
			case NotifyEvent.E_EVENT.DUP_PLAY_END:
				UpdateExp(levelUpData.Dup);
				break;
			case NotifyEvent.E_EVENT.DUP_COUNT:
				break;
			case NotifyEvent.E_EVENT.DUP_WIN:
				break;
			case NotifyEvent.E_EVENT.DUP_LOSE:
				break;
			case NotifyEvent.E_EVENT.DUP_EVEN:
				break;
			default:
				break;
		}
	}

	public void OnPokerYaku(YakuTableAccessor.E_YAKU yaku)
	{
		YakuTableAccessor yakuTable = Singleton<YakuTableAccessor>.Instance;
		YakuTableAccessor.Data yakuData = yakuTable.GetData((int)yaku);

		UpdateExp(yakuData.Exp);
	}

	public void OnGetCoin(uint get_coin)
	{
		level_view_.DropCoin((int)get_coin);
	}
}
