/*
 * Builds a deck from the card table, with one Card for each copy that a table entry's Num asks
 * for. It deals by advancing an index after Shuffle reorders the array. A separate five-slot hand
 * is filled in order by AddHandCard and cleared back to the shared undefined card by ResetRound.
 */
using UnityEngine;
using System;

public class CardControl
{
	public const int HandNum_g = 5;
	public const CardTableAccessor.ID PokerCardKind_g = CardTableAccessor.ID.J_00;
	public const CardTableAccessor.ID DupCardKind_g = CardTableAccessor.ID.Red;

	private const int CardKindNum_g = 56;

	private static Card undefinedCard_g = null;

	public static Card UndefineCard
	{
		get
		{
			return undefinedCard_g;
		}
	}

	/// <summary>
	/// An index past the hand's five slots returns the undefined card instead of throwing.
	/// </summary>
	public Card HandCard(uint idx)
	{
		Card card;
		if (idx < hand_.Length)
		{	
			card = hand_[idx];
		}
		else
		{
			card = undefinedCard_g;
		}
		
		return card;
	}

	public bool AddHandCard(Card card)
	{
		bool cond = IsDrawToHand;
		
		if (cond)
		{	
			// HandNum is both the card count and the next free slot, so cards fill slots 0 to 4 in
			// order.
			hand_[HandNum ++] = card;
		}
		else
		{
			Debug.LogError("Hand Card Is Over.");
		}

		return cond;
	}

	public uint HandNum
	{
		get;
		private set;
	}

	public bool IsDrawToHand
	{
		get
		{
			return HandNum < HandNum_g;
		}
	}

	public void ChangeHandCard(uint handidx, Card card)
	{
		hand_[handidx] = card;
	}

	public void ResetRound()
	{	
		for (uint i = 0; i < hand_.Length; ++i)
		{
			hand_[i] = undefinedCard_g;
		}

		HandNum = 0;
	}

	public CardControl()
	{
		CardTableAccessor cardTable = Singleton<CardTableAccessor>.Instance;
		// This is assigned on every construction, so the static undefined card comes from the most
		// recently built CardControl.
		undefinedCard_g = new Card(cardTable.GetData((CardTableAccessor.ID)TableAccessor.LineData.UnDefineCode));

		//全カードの設定
		int totalNum = 0;
		// IDs 1 to 55 are counted and ID 0 is left out of the deck; for example, kinds with Num 1,
		// 1 and 2 give a totalNum of 4.
		for (int i = 1; i < CardKindNum_g; ++i)
		{
			CardTableAccessor.ID id = (CardTableAccessor.ID)i;
			CardTableAccessor.Data card = cardTable.GetData(id);
			
			totalNum += card.Num;
		}

		cards_ = new Card[totalNum];
		Debug.Log("cards_.Length = " + cards_.Length);
		
		// カード登録
		int cardRecNo = 0;
		for (int i = 1; i < CardKindNum_g; ++i)
		{
			CardTableAccessor.ID id = (CardTableAccessor.ID)i;
			CardTableAccessor.Data cardData = cardTable.GetData(id);

			// cardRecNo keeps running across all kinds, so copies sit side by side and each copy
			// shares the same table data.
			for (int j = 0; j < cardData.Num; ++j, ++cardRecNo)
			{
				cards_[cardRecNo] = new Card(cardData);
			}
		}
		
		//登録最大確認
		if (totalNum != cardRecNo)
		{
			Debug.LogError("Invalid Card Inital Length = " + totalNum + "   idx = " + cardRecNo);
		}
		
		ResetRound();
	}

	~CardControl()
	{
	}

	private Card[] cards_;

	private Card[] hand_ = new Card[HandNum_g];	

	//drawするカードの添え字データ
	private uint draw_index_;

	/// <summary>
	/// The index starts at 0, so drawing before any Shuffle deals in table order; once every card
	/// has been dealt this returns null until Shuffle starts again from the top.
	/// </summary>
	public Card Draw()
	{
		Card card;

		if (IsDraw)
		{
			card = cards_[draw_index_];
			++ draw_index_;
		}
		else
		{
			card = null;
		}

		return card;
	}

	public bool IsDraw
	{
		get
		{
			return draw_index_ < cards_.Length;
		}
	}

	public void Shuffle()
	{
		// シャッフルのアルゴリズム
		for (int i = 0; i < cards_.Length; ++i)
		{
			// Range with int arguments excludes the upper bound, so ri lies in i..Length-1 and the
			// current slot can still keep its card.
			int ri = UnityEngine.Random.Range(i, cards_.Length);
			
			//i番目とri番目をスワップ
			Card tmp = cards_[i];

			cards_[i] = cards_[ri];
			cards_[ri] = tmp;
		}

		draw_index_ = 0;
	}
}
