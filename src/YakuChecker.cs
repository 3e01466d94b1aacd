/*
 * Classifies the cards added with AddCard into the best matching row of YakuTableAccessor.
 * CheckYaku counts cards per rank and per suit, and the helpers derive pair, kind, straight, flush
 * and royal features from those counts. Jokers then adjust the features, and CheckYaku picks the
 * highest-priority table row the features satisfy. The card list persists until Reset, and every
 * call returns the same Yaku object.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 役チェック
/// </summary>
public class YakuChecker
{
	/// <summary>
	/// 役
	/// </summary>
	public class Yaku
	{
		private YakuTableAccessor.Data data_;
		private int data_prio_;

		public YakuTableAccessor.Data Data
		{
			get { return data_; }
			// A value is accepted only when none is held or its Prio is higher, so lower-priority
			// assignments are ignored until Reset.
			set { if( ( data_ == null ) || ( value.Prio > data_prio_ ) ) { data_ = value; data_prio_ = value.Prio; } }

		} //！データ

		public Yaku()
		{
			Reset();
		}

		public void Reset()
		{
			data_ = null;
			data_prio_ = -1;
		}
	};


	private YakuTableAccessor		table_;

	private Yaku	yaku_;

	private List<Card>		card_list_ = new List<Card>();

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public YakuChecker()
	{
		table_ = Singleton<YakuTableAccessor>.Instance;
		yaku_ = new Yaku();
	}

	/// <summary>
	/// 役チェック
	/// </summary>
	public Yaku CheckYaku()
	{
		// The shared result is cleared first, because the priority rule in the Data setter would
		// otherwise keep a better row from an earlier hand.
		yaku_.Reset();

		int[] rank = new int[(int)CardTableAccessor.E_RANK.Num];
		int[] suit = new int[(int)CardTableAccessor.E_SUIT.Num];

		CollectRank( rank );
		CollectSuit( suit );


		int n_pair = 0;
		bool b_high = false;
		int n_kind = 0;
		bool b_straight = false;
		bool b_flush = false;
		bool b_royal = false;


		//! ペアチェック
		bool b_pair = IsPair( rank );
		// Straight and flush are tested only when no rank repeats, so a hand with any pair never
		// reaches those tests.
		if( b_pair )
		{
			n_pair = CountPair( rank, ref b_high );
			n_kind = CountKind( rank );

			//! ジョーカーがいたらワンペア、スリーカードになる
			if( suit[(int)CardTableAccessor.E_SUIT.Joker] > 0 )
			{
				// Two pairs with a joker become n_pair 1 and n_kind 3. Otherwise the jokers join
				// the largest group: a pair plus one joker gives n_kind 3 and n_pair 0, and three
				// of a kind plus one joker gives 4.
				if( n_pair == 2 )
				{
					n_pair = 1;
					n_kind = 3;
				}
				else
				{
					if( n_kind >= 2 )
					{
						n_kind += suit[(int)CardTableAccessor.E_SUIT.Joker];
						n_pair = 0;
					}
				}
			}
		}
		else
		{
			b_straight = IsStraight( rank, ref b_royal );
			b_flush = IsFlush( suit );

			if( !b_straight && !b_flush )
			{
				// With no pair, straight or flush, one joker makes a single pair, which is high
				// when any rank from R11 to R01 is held. Two or more jokers give a kind of 1 plus
				// the joker count.
				switch( suit[(int)CardTableAccessor.E_SUIT.Joker] )
				{
				case 0:
					break;

				case 1:
					n_pair = 1;
					b_high = IsHighPair( rank, 1 );
					break;

				default:
					n_kind = 1 + suit[(int)CardTableAccessor.E_SUIT.Joker];
					break;
				}
			}
		}

		int prio = -1;
		int yaku = -1;
		foreach( var key in table_.Dictionary.Keys )
		{
			YakuTableAccessor.Data data = table_.GetData( CastUtil.GetInt( key ) );
			bool b = true;
			if( data.IsRoyal && ( b_royal == false ) )
			{
				b = false;
			}
			if( data.IsStraight && ( b_straight == false ) )
			{
				b = false;
			}
			if( data.IsFlush && ( b_flush == false ) )
			{
				b = false;
			}
			if( data.NumberOfPair > 0 )
			{
				if( n_pair != data.NumberOfPair )
				{
					b = false;
				}
				else if( n_pair == 1 && b_high == false && n_kind <= 2 )
				{
					b = false;
				}
			}
			if( data.NumberOfKind > 0 )
			{
				if( n_kind != data.NumberOfKind )
				{
					b = false;
				}
			}

			// The highest Prio among matching rows wins, and on equal Prio the first row seen
			// stays. A row with no requirements matches any hand.
			if( b && ( prio < data.Prio ) )
			{
				yaku = data.Id;
				prio = data.Prio;
			}
		}

		if( yaku >= 0 )
		{
			yaku_.Data = table_.GetData( yaku );
		}

		//! for debug
		Debug.Log( "yaku id = " + yaku + "\n" +
				   "n_pair = " + n_pair + "\n" +
				   "b_high = " + b_high + "\n" +
				   "n_kind = " + n_kind + "\n" +
				   "b_straight = " + b_straight + "\n" +
				   "b_flush = " + b_flush + "\n" +
				   "b_royal = " + b_royal );

		return yaku_;
	}

	/// <summary>
	/// カードをリストに登録
	/// </summary>
	/// <param name="card"></param>
	public void AddCard( Card card )
	{
		card_list_.Add( card );
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Reset()
	{
		card_list_.Clear();
	}

	/// <summary>
	/// 数をカウント
	/// </summary>
	/// <param name="rank"></param>
	private void CollectRank( int[] rank )
	{
		for( int cnt = 0; cnt < rank.Length; ++cnt )
		{
			rank[cnt] = 0;
		}

		foreach( var card in card_list_ )
		{
			rank[(int)card.Rank]++;
		}

		//! エースを別で扱う
		rank[(int)CardTableAccessor.E_RANK.SR01] = rank[(int)CardTableAccessor.E_RANK.R01];
	}

	/// <summary>
	/// マークの数をカウントする
	/// </summary>
	/// <param name="suit"></param>
	private void CollectSuit( int[] suit )
	{
		for( int cnt = 0; cnt < suit.Length; ++cnt )
		{
			suit[cnt] = 0;
		}

		foreach( var card in card_list_ )
		{
			suit[(int)card.Suit]++;
		}
	}

	/// <summary>
	/// ペアの数を調べる
	/// </summary>
	/// <param name="rank"></param>
	/// <returns></returns>
	private int CountPair( int[] rank, ref bool b_high )
	{
		int cnt = 0;
		for( int rank_cnt = (int)CardTableAccessor.E_RANK.R02; rank_cnt < rank.Length; ++rank_cnt )
		{
			if( rank[rank_cnt] == 2 )
			{
				cnt++;
				// Only ranks held exactly twice count as pairs; a pair ranked above R10 sets
				// b_high.
				if( rank_cnt > (int)CardTableAccessor.E_RANK.R10 )
				{
					b_high = true;
				}
			}
		}

		return cnt;
	}

	/// <summary>
	/// スリーカード以上の種類の数を調べる
	/// </summary>
	/// <param name="rank"></param>
	/// <returns></returns>
	private int CountKind( int[] rank )
	{
		// Starts at 1 so that a hand with no repeated rank still reports a kind of 1.
		int cnt = 1;
		for( int rank_cnt = (int)CardTableAccessor.E_RANK.R02; rank_cnt < rank.Length; ++rank_cnt )
		{
			if( rank[rank_cnt] > cnt )
			{
				cnt = rank[rank_cnt];
			}
		}

		return cnt;
	}

	/// <summary>
	/// 絵札のぺあかどうか
	/// </summary>
	/// <param name="rank"></param>
	/// <returns></returns>
	private bool IsHighPair( int[] rank, int joker_num )
	{
		bool b = false;
		for( int rank_cnt = (int)CardTableAccessor.E_RANK.R11; rank_cnt <= (int)CardTableAccessor.E_RANK.R01; ++rank_cnt )
		{
			if( rank[rank_cnt] == 2 - joker_num )
			{
				b = true;
				break;
			}
		}

		return b;
	}

	/// <summary>
	/// ペアが一つでもあるか
	/// </summary>
	/// <param name="rank"></param>
	/// <returns></returns>
	private bool IsPair( int[] rank )
	{
		bool b = false;
		for( int rank_cnt = (int)CardTableAccessor.E_RANK.R02; rank_cnt <= (int)CardTableAccessor.E_RANK.R01; ++rank_cnt )
		{
			if( rank[rank_cnt] > 1 )
			{ 
				b = true;
				break;
			}
		}

		return b;
	}

	/// <summary>
	/// ストレートか
	/// </summary>
	/// <param name="rank"></param>
	/// <returns></returns>
	private bool IsStraight( int[] rank, ref bool b_royal )
	{
		bool b = false;

		int delta_sub_rank12 = DeltaRank( rank, ref b_royal,
												CardTableAccessor.E_RANK.R02,
												CardTableAccessor.E_RANK.R01 );
		// The ace-high range is checked first, then the ace-low range; b_royal keeps the result of
		// the last range checked.
		b = ( delta_sub_rank12 < 5 );

		if( !b )
		{
			int delta_rank13 = DeltaRank( rank, ref b_royal,
												CardTableAccessor.E_RANK.SR01,
												CardTableAccessor.E_RANK.R13 );
			b = ( delta_rank13 < 5 );
		}

		return b;
	}

	/// <summary>
	/// ランクの差を調べる
	/// </summary>
	/// <param name="rank"></param>
	/// <param name="b_royal"></param>
	/// <param name="min_rank"></param>
	/// <param name="max_rank"></param>
	/// <returns></returns>
	private int DeltaRank( int[] rank, ref bool b_royal, CardTableAccessor.E_RANK min_rank, CardTableAccessor.E_RANK max_rank )
	{
		int n_min = (int)max_rank;
		int n_max = (int)min_rank;

		for( int rank_cnt = (int)min_rank; rank_cnt <= (int)max_rank; ++rank_cnt )
		{
			//! 最初と最後を調べる
			if( rank[rank_cnt] == 1 )
			{ 
				if( n_min > rank_cnt )
				{
					n_min = rank_cnt;
				}
				if( n_max < rank_cnt )
				{ 
					n_max = rank_cnt;
				}
			}
		}

		b_royal = ( n_min >= (int)CardTableAccessor.E_RANK.R10 );

		return ( n_max - n_min );
	}

	/// <summary>
	/// フラッシュか
	/// </summary>
	/// <param name="suit"></param>
	/// <returns></returns>
	private bool IsFlush( int[] suit )
	{
		bool b = false;

		// Each joker lowers the number of same-suit cards needed by one. Suit index 0 is not
		// checked.
		int num = CardControl.HandNum_g - suit[(int)CardTableAccessor.E_SUIT.Joker];
		for( int cnt = 1; cnt < (int)CardTableAccessor.E_SUIT.Num; ++cnt )
		{
			if( suit[cnt] >= num )
			{
				b = true;
				break;
			}
		}

		return b;
	}
}
