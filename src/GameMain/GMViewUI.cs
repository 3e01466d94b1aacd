/*
 * Drives the betting HUD: bet amount and total-coin texts, bet up/down and deal buttons, a title
 * object, and a result panel showing win, lose or tie. Click and pointer handlers forward to the
 * INotify listener set by SetNotify. Update repeats bet up or bet down while a button is held, and
 * a button that becomes non-interactable cancels its hold.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameMain
{
	public class GMViewUI : MonoBehaviour
	{
		/// <summary>
		/// Values index results_, so that array is expected in WIN, LOSE, TIE order; NUM is the
		/// count.
		/// </summary>
		public enum E_RESULT{WIN=0,LOSE,TIE,NUM,}

		public interface INotify
		{
			void OnBetUp();
			void OnBetDown();
			
			void OnDeal();
		}

		const float first_repeat_time_g=0.4f;
		const float repeat_time_g=0.1f;

		private INotify notify_;

		[SerializeField]
		private GameObject bet_;
		[SerializeField]
		private Button bet_up_button_;
		[SerializeField]
		private Button bet_down_button_;
		
		[SerializeField]
		private Button bet_deal_;

		[SerializeField]
		private Text bet_coin_;

		[SerializeField]
		private GameObject result_root_;
		[SerializeField]
		private GameObject[] results_;

		[SerializeField]
		private Text info_coin_;
		
		[SerializeField]
		private GameObject title_;
		
		private float press_time_up_;
		private bool b_press_up_;
		private float press_time_down_;
		private bool b_press_down_;

		public int SelectBetCoin
		{
			set{bet_coin_.text=value.ToString();}
		}
		public int TotalCoin
		{
			// Groups thousands, so 1234567 shows as 1,234,567.
			set{info_coin_.text=string.Format("{0:#,0}",value);}
		}

		public void SetUpButtonInteractable(bool bInteractable)
		{
			bet_up_button_.interactable=bInteractable;
		}

		public void SetDownButtonInteractable(bool bInteractable)
		{
			bet_down_button_.interactable=bInteractable;
		}

		public void SetBetActive(bool b_active)
		{
			bet_.gameObject.SetActive(b_active);
		}
		public void SetBetButtonActive(bool b_active)
		{
			bet_up_button_.gameObject.SetActive(b_active);
			bet_down_button_.gameObject.SetActive(b_active);
		}
		
		public void SetDealButtonInteractable(bool bInteractable)
		{
			bet_deal_.interactable=bInteractable;
		}
		public void SetDealButtonActive(bool b_active)
		{
			bet_deal_.gameObject.SetActive(b_active);
		}

		public void SetResult(E_RESULT result)
		{
			for(int ri=0;ri<results_.Length;ri++)
			{
				// Exactly one result object stays active, and an index outside results_ hides them
				// all while the panel still opens.
				results_[ri].SetActive(ri==(int)result);
			}
			SetResultActive(true);
		}
		public void SetResultActive(bool b_active)
		{
			result_root_.SetActive(b_active);
		}

		public void SetTitleActive(bool b_active)
		{
			title_.SetActive(b_active);
		}

		public void SetNotify(INotify notify)
		{
			notify_=notify;
		}

		public void OnBetUp()
		{
			if(notify_!=null)
			{
				notify_.OnBetUp();
			}
		}

		public void OnBetDown()
		{
			if(notify_!=null)
			{
				notify_.OnBetDown();
			}
		}
		public void OnBetUpPointerUp()
		{
			b_press_up_=false;
		}
		/// <summary>
		/// A press fires one step at once and restarts the hold timer; a disabled button starts
		/// nothing.
		/// </summary>
		public void OnBetUpPointerDown()
		{
			if(bet_up_button_.interactable==true)
			{
				b_press_up_=true;
				press_time_up_=0.0f;
				
				OnBetUp();
			}
		}
		
		public void OnBetDownPointerUp()
		{
			b_press_down_=false;
		}
		public void OnBetDownPointerDown()
		{
			if(bet_down_button_.interactable==true)
			{
				b_press_down_=true;
				press_time_down_=0.0f;
				
				OnBetDown();
			}
		}

		public void OnDeal()
		{
			if(notify_!=null)
			{
				notify_.OnDeal();
			}
		}
		void Awake()
		{
			SetResultActive(false);

			SelectBetCoin=0;
			TotalCoin=0;
		}
		void Start()
		{
			press_time_up_=0.0f;
			b_press_up_=false;
			press_time_down_=0.0f;
			b_press_down_=false;
		}
		// Update is called once per frame
		void Update ()
		{
			// Once the hold passes 0.4 s, each firing subtracts 0.1 s, so steps then come about
			// every 0.1 s: at 0.41 it fires and drops to 0.31, and it fires again once the timer
			// passes 0.4.
			if(bet_up_button_.interactable==true)
			{
				if(b_press_up_==true)
				{
					press_time_up_+=Time.deltaTime;
					if(press_time_up_>first_repeat_time_g)
					{
						press_time_up_-=repeat_time_g;
						OnBetUp();
					}
				}
			}
			else
			{
				// A button that becomes non-interactable drops its hold, so re-enabling it resumes
				// nothing without a new press.
				press_time_up_=0.0f;
				b_press_up_=false;
			}
			if(bet_down_button_.interactable==true)
			{
				if(b_press_down_==true)
				{
					press_time_down_+=Time.deltaTime;
					if(press_time_down_>first_repeat_time_g)
					{
						press_time_down_-=repeat_time_g;
						OnBetDown();
					}
				}
			}
			else
			{
				press_time_down_=0.0f;
				b_press_down_=false;
			}
		}
	}
}
