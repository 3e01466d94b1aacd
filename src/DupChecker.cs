/*
 * Compares two cards that were added in order. The result is WIN when the second card outranks the
 * first and EVEN when the ranks are equal. It is LOSE otherwise, including when the count is
 * anything other than two.
 */
using UnityEngine;
using System.Collections.Generic;

public class DupChecker
{
	public enum E_RESULT	
	{
		LOSE,
		EVEN,
		WIN
	}

	private List<Card> card_list_ = new List<Card>();

	public E_RESULT CheckDoubleUp()
	{
		E_RESULT result = E_RESULT.LOSE;

		if (card_list_.Count == 2)
		{
			if(card_list_[0].Rank == card_list_[1].Rank)
			{
				result = E_RESULT.EVEN;
			}
			else
			{
				result = card_list_[0].Rank < card_list_[1].Rank ? E_RESULT.WIN : E_RESULT.LOSE;
			}
		}
			
		return result;
	}

	public void AddCard(Card card)
	{
		card_list_.Add(card);
	}

	public void Reset()
	{
		card_list_.Clear();
	}

}
