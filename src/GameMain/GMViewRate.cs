/*
 * Draws the payout table: one GMViewRateLine per hand row, a row cursor, a column cursor for the
 * current bet and a highlight where the two meet. Reset hands the total and visible column counts
 * to an IndexScrollControl. SetCursorBet then moves that control and refills every row so the
 * visible columns start at the scrolled bet. The row and column indices are kept so the highlight
 * can be redrawn later.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameMain
{
	public class GMViewRate : MonoBehaviour
	{
		const float yaku_cursor_dy_g=30.0f;
		const float odds_cursor_dx_g=132.0f;
		const float active_cursor_dx_g=132.0f;
		const float active_cursor_dy_g=30.0f;

		readonly static Vector3 yaku_cursor_base_pos_g=new Vector3(-331.0f,134.0f,0.0f);
		readonly static Vector3 odds_cursor_base_pos_g=new Vector3(-66.0f,0.0f,0.0f);
		readonly static Vector3 active_cursor_base_pos_g=new Vector3(-66.0f,135.0f,0.0f);

		[SerializeField]
		private GMViewRateLine[] rate_line_;
		[SerializeField]
		private Image yaku_cursor_;
		[SerializeField]
		private Image odds_cursor_;
		[SerializeField]
		private Image active_cursor_;

		private int yaku_cursor_idx_;
		private int odds_cursor_idx_;

		private IndexScrollControl index_scroll_;

		/// <summary>
		/// Reads the first row's column count, so rate_line_ needs at least one entry and the rows
		/// are expected to share that count.
		/// </summary>
		public int DispOddsNum
		{
			get{return rate_line_[0].OddsNum;}
		}

		public void SetCursorYaku(int idx)
		{
			SetYakuCursor(idx);
			SetYakuCursorActive(true);
		}
		public void SetCursorYakuActive(bool b_active)
		{
			SetYakuCursorActive(b_active);
		}
		public void SetCursorBet(int bet)
		{
			// Bets are 1-based and cursor indices are 0-based; DispStartIndex+1 turns the first
			// visible index back into a bet, so a start index of 4 makes the columns show bets 5,
			// 6, 7 and so on.
			int cursor_idx=bet-1;
			index_scroll_.CursorIndex=cursor_idx;
			
			int bet_start=index_scroll_.DispStartIndex+1;
			
			for(int li=0;li<rate_line_.Length;li++)
			{
				SetBaseBet(li,bet_start);
			}
			
			SetOddsCursor(index_scroll_.LocalCursorIndex);
			SetOddsCursorActive(true);
			SetYakuCursorActive(yaku_cursor_.gameObject.activeSelf);
		}
		public void SetYakuInfo(int idx,string name,int base_odds)
		{
			SetYakuData(idx,name,base_odds);
		}
		public void Reset(int odds_num)
		{
			index_scroll_.Init(odds_num,DispOddsNum);
			
			SetYakuCursorActive(false);
		}

		private void SetYakuData(int idx,string name,int odds)
		{
			if(idx<rate_line_.Length)
			{
				GMViewRateLine rate_line=rate_line_[idx];
				
				rate_line.SetName(name);
				rate_line.SetBaseOdds(odds);
			}
		}
		private void SetBaseBet(int idx,int bet)
		{
			if(idx<rate_line_.Length)
			{
				rate_line_[idx].SetBaseBet(bet);
			}
		}

		private void SetYakuCursor(int yidx)
		{
			rate_line_[yaku_cursor_idx_].SetSelectOdds(odds_cursor_idx_,false);
			// Rows are 30 units apart going down, so row 3 sits at y=134-90=44.
			yaku_cursor_.GetComponent<RectTransform>().localPosition=yaku_cursor_base_pos_g+new Vector3(0.0f,-yaku_cursor_dy_g*yidx,0.0f);
			
			yaku_cursor_idx_=yidx;
		}

		private void SetYakuCursorActive(bool b_active)
		{
			yaku_cursor_.gameObject.SetActive(b_active);
			
			rate_line_[yaku_cursor_idx_].SetSelectOdds(odds_cursor_idx_,b_active);
			
			// Uses the stored indices, so column 2 on row 1 puts the highlight at (-66+264,
			// 135-30) = (198, 105).
			active_cursor_.GetComponent<RectTransform>().localPosition=active_cursor_base_pos_g+new Vector3(active_cursor_dx_g*odds_cursor_idx_,-active_cursor_dy_g*yaku_cursor_idx_,0.0f);
			active_cursor_.gameObject.SetActive(b_active);
		}

		private void SetOddsCursor(int idx)
		{
			rate_line_[yaku_cursor_idx_].SetSelectOdds(odds_cursor_idx_,false);
			odds_cursor_.GetComponent<RectTransform>().localPosition=odds_cursor_base_pos_g+new Vector3(odds_cursor_dx_g*idx,0.0f,0.0f);
			odds_cursor_idx_=idx;
		}
		private void SetOddsCursorActive(bool b_active)
		{
			odds_cursor_.gameObject.SetActive(b_active);
		}
		// Use this for initialization
		void Awake ()
		{
			SetYakuCursorActive(false);
			SetOddsCursorActive(false);
			
			index_scroll_=new IndexScrollControl();
		}
	}
}
