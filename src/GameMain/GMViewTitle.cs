/*
 * Holds the title screen's images for outside code to animate and forwards the parameterless
 * OnTitleStart call to the listener set through SetNotify, doing nothing while no listener is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameMain
{
	public class GMViewTitle : MonoBehaviour
	{
		/// <summary>
		/// Implemented by whatever must react when the title is started.
		/// </summary>
		public interface INotify
		{
			void OnTitleStart();
		}

		private INotify notify_;
		
		[SerializeField]
		private Image title_back_;
		[SerializeField]
		private Image title_effect_;
		[SerializeField]
		private Image logo_;
		[SerializeField]
		private Image company_;
		[SerializeField]
		private Image start_button_;

		public Image TitleBack
		{
			get{return title_back_;}
		}
		public Image TitleEffect
		{
			get{return title_effect_;}
		}
		public Image Logo
		{
			get{return logo_;}
		}
		public Image Company
		{
			get{return company_;}
		}
		public Image StartButton
		{
			get{return start_button_;}
		}

		public void SetNotify(INotify notify)
		{
			notify_=notify;
		}

		public void OnTitleStart()
		{
			if(notify_!=null)
			{
				notify_.OnTitleStart();
			}
		}
	}

}
