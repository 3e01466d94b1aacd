/*
 * Holds the session's coins, bets, experience, level and per-slot card selection flags. The
 * constructor scans the level table once to find the experience cap and the highest level, then
 * calls Reset to restore coin and bet values. Reset leaves experience and level untouched.
 */
using UnityEngine;
using System;

public class GameMainData
{
	public const int InitCoin_g = 25;
	public const int MinBetCoin_g = 1;
	public const int MaxBetCoin_g = 10;

	public GameMainData()
	{
		Exp = 0;
		Level = 1;

		// Expの最大
		LevelTableAccessor levelTable = Singleton<LevelTableAccessor>.Instance;

		ExpMax = 0;
		// Keys are read as integer level IDs, and ExpMax ends up as the largest Upper of any row,
		// or 0 for an empty table.
		foreach (String key in levelTable.Dictionary.Keys)
		{
			int id = CastUtil.GetInt(key);
			LevelTableAccessor.Data levelData = levelTable.GetData(id);

			if (ExpMax <= levelData.Upper)
			{
				ExpMax = levelData.Upper;
			}
		}
		Debug.Log("EXP Max = " + ExpMax);

		// Levelの最大
		LevelMax = 0;
		foreach (String key in levelTable.Dictionary.Keys)
		{
			int id = CastUtil.GetInt(key);
			if (LevelMax < id)
			{
				LevelMax = id;
			}
		}
		Debug.Log("Level Max = " + LevelMax);

		Reset();
	}

	/// <summary>
	/// Holds one flag per hand slot, indexed 0 to 4 like the hand.
	/// </summary>
	private bool[] select_card_ = new bool[CardControl.HandNum_g];

	public void SetSelectCard(uint idx, bool b_select)
	{
		select_card_[idx] = b_select;
	}

	public bool GetSelectCard(uint idx)
	{
		return select_card_[idx];
	}

	public DupChecker.E_RESULT DupResult
	{
		get;
		set;
	}


	// 賭けコイン
	public int DupBetCoin
	{
		get;
		set;
	}

	public int MaxBetCoin
	{
		get;
		set;
	}
	
	public int MinBetCoin 
	{ 
		get;
		set;
	}

	public int BetCoin
	{
		get;
		set;
	}

	// 総コイン
	public int TotalCoin
	{
		get;
		set;
	}

	// EXP
	public int Exp
	{
		get; 
		set;
	}

	public int ExpMax
	{
		get;
		private set;
	}

	// LEVEL
	public int Level
	{
		get;
		set;
	}

	public int LevelMax
	{
		get;
		private set;
	}


	public void Reset()
	{
		TotalCoin = InitCoin_g;
		DupBetCoin = BetCoin = 0;

		// EVEN is the starting double-up result until a round sets it.
		DupResult = DupChecker.E_RESULT.EVEN;

		MinBetCoin = MinBetCoin_g;
		MaxBetCoin = MaxBetCoin_g;

	}
}
