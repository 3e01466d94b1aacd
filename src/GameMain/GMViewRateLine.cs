/*
 * Shows one payout row: a hand name and a set of odds texts, each the base odds times a bet. The
 * setters only store values and raise a dirty flag, and Start and Update rebuild the texts once
 * whenever that flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameMain
{
	public class GMViewRateLine : MonoBehaviour
	{
		[SerializeField]
		private Text name_;
		[SerializeField]
		private Text[] odds_;

		private int base_odds_;
		private int bet_;
		private bool b_update_;

		public int OddsNum
		{
			get{return odds_.Length;}
		}

		public void SetName(string name)
		{
			name_.text=name;
		}
		public void SetBaseOdds(int odds)
		{
			base_odds_=odds;
			
			b_update_=true;
		}
		public void SetBaseBet(int bet)
		{
			bet_=bet;
			
			b_update_=true;
		}
		public void SetSelectOdds(int idx,bool b_select)
		{
			if(idx<odds_.Length)
			{
				odds_[idx].color=((b_select==true)?Color.red:Color.yellow);
			}
		}

		private void UpdateOdds()
		{
			if(b_update_==true)
			{
				for(int i=0;i<odds_.Length;i++)
				{
					// Column i shows base_odds_*(bet_+i), so base 10 at bet 4 gives 40, 50, 60.
					odds_[i].text=(base_odds_*(bet_+i)).ToString();
				}
				
				b_update_=false;
			}
		}

		void Awake ()
		{
		}
		void Start()
		{
			UpdateOdds();
		}
		// Update is called once per frame
		void Update ()
		{
			UpdateOdds();
		}
	}
}
