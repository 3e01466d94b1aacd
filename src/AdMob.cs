/*
 * Loads one full-screen interstitial ad at Start and shows it only once it has loaded. When it is
 * closed, the old ad is destroyed, a new one is requested, and the end callback runs once. A
 * failed load logs the error and retries the same request at once.
 */
using UnityEngine;
using System;

using GoogleMobileAds.Api;

public class AdMob : MonoBehaviour{

	public const string Interstitial_id 	= "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

	Callback callback_;

	BannerView bannerView;
	private InterstitialAd _interstitial;
	private bool is_close_interstitial = false;

	public void displayInterstitial() {
		// _interstitial is created in Start, so this must be called after Start.
		if (_interstitial.IsLoaded()) {
			_interstitial.Show();
		}
		else{
			Debug.Log("Interstitial is not ready yet.");
		}
	} 

	public void SetEndCallback(Callback callback)
	{
		callback_ = callback;
	}

#region Mono
	void Awake()
	{
	}

    void Start () {
		RequestInterstitial ();
    }
#endregion Mono

    //=========================================
    // インタースティシャル
	public void RequestInterstitial()
    {
		// Only an ad that has been closed is destroyed; the first request has no previous ad.
		if ( is_close_interstitial == true ) {
			_interstitial.Destroy ();
		}
        

		_interstitial = new InterstitialAd (Interstitial_id); //広告の情報をいれる

		AdRequest request = new AdRequest.Builder().Build();
		_interstitial.LoadAd(request);
        
        //リスナを紐付け
		_interstitial.OnAdClosed += HandleAdClosed;
		//エラーの場合のループ 
		_interstitial.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs e) => {
			Debug.LogError (e);
			_interstitial.LoadAd (request);
		};


		is_close_interstitial = false;
    }

	private void HandleAdClosed(object sender, EventArgs e)
	{
		is_close_interstitial = true;
		// The next ad starts loading before the caller's callback runs.
		RequestInterstitial ();

		if (callback_ != null) {
			callback_();
			// Cleared after use, so each SetEndCallback fires at most once.
			callback_ = null;
		}
	}

}
