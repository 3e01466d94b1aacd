/*
 * Wraps one card table row and exposes its name, suit, rank and ID read-only. CardControl creates
 * one of these for each copy of a card in the deck.
 */
using UnityEngine;

public class Card
{
	public Card(CardTableAccessor.Data data)
	{
		data_ = data;
	}

	public string IdName
	{
		get
		{
			return data_.Name;
		}
	}

	public CardTableAccessor.E_SUIT Suit
	{
		get
		{
			return data_.Suit;
		}
	}

	public CardTableAccessor.E_RANK Rank
	{
		get
		{
			return data_.Rank;
		}
	}

	public CardTableAccessor.ID Id
	{
		get
		{
			return data_.Id;
		}
	}

	private CardTableAccessor.Data data_;
}
