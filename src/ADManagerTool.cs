using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;

public class ADManagerTool : MonoBehaviour
{
	public static ADManagerTool instance;

	private BannerView _googleBannerView = null;
	private InterstitialAd _googleInterstitial = null;
	private RewardBasedVideoAd _googleRewardVideo = null;
	private AdRequest _googleRequest = null;

	private System.Action<bool> _rewardVideoResultCallBack = null;

	private bool _init = false;
	private bool _adClean = false;
	private string _rewardUnitId = string.Empty;
	private bool _isRewardVideoFinished = false;

	public static void InitAD ()
	{
		if (instance == null) {

			GameObject med = new GameObject ();
			med.name = "ADTool";
			instance = med.AddComponent<ADManagerTool> ();
			DontDestroyOnLoad (med);

			//if not ad clean user
			instance._adClean = PlayerSaveManager.instance.PlayerSave.adClean;
			if (!instance._adClean) {

				instance.RequestADBanner ();
				instance.CacheInterstitial ();
			}

			//cache rewards ad
			instance.CacheRewardVideo ();
		} else {

		}
	}

	/// <summary>
	/// Users the remove ad test.
	/// </summary>
	public void ADClean ()
	{
		_adClean = true;
	}

	/// <summary>
	/// Requests the ad banner.
	/// </summary>
	private void RequestADBanner ()
	{
		string bannerId = "YOUR_BANNER_AD_UNIT_ID";

		_googleBannerView = new BannerView (bannerId, GoogleMobileAds.Api.AdSize.Banner, AdPosition.TopLeft);
		if (_googleRequest == null) {
			_googleRequest = new AdRequest.Builder ().Build ();
		}
		_googleBannerView.LoadAd (_googleRequest);
		_googleBannerView.OnAdFailedToLoad += OnBannerViewLoadFailed;
	}

	/// <summary>
	/// Raises the banner view load failed event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	private void OnBannerViewLoadFailed (object sender, System.EventArgs args)
	{
		Debug.Log ("banner load failed");
		StartCoroutine (WaitForADBannerLoad ());
	}

	/// <summary>
	/// Waits for AD banner load.
	/// </summary>
	/// <returns>The for AD banner load.</returns>
	private IEnumerator WaitForADBannerLoad ()
	{
		yield return new WaitForSeconds (3.0f);
		_googleBannerView.LoadAd (_googleRequest);
	}

	/// <summary>
	/// Shows the ad banner.
	/// </summary>
	public void ShowADBanner ()
	{
		//if is remove ad user
		if (_adClean) {

			return;
		}

		_googleBannerView.Show ();
	}

	/// <summary>
	/// Hiddens the ad banner.
	/// </summary>
	public void HiddenADBanner ()
	{
		//if init
		if (_googleBannerView != null) {

			_googleBannerView.Hide ();
		}
	}

	/// <summary>
	/// Caches the interstitial.
	/// </summary>
	private void CacheInterstitial ()
	{		
		string interstitialId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

		_googleInterstitial = new InterstitialAd (interstitialId);
		
		if (_googleRequest == null) {
			
			_googleRequest = new AdRequest.Builder ().Build ();			
		}
		
		_googleInterstitial.LoadAd (_googleRequest);
		_googleInterstitial.OnAdClosed += OnInterstitialClosed;
		_googleInterstitial.OnAdFailedToLoad += OnInterstitialLoadFailed;
	}

	/// <summary>
	/// Raises the interstitial closed event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	private void OnInterstitialClosed (object sender, System.EventArgs args)
	{
		_googleInterstitial.LoadAd (_googleRequest);
	}

	/// <summary>
	/// Waits for AD interstitial.
	/// </summary>
	/// <returns>The for AD interstitial.</returns>
	private IEnumerator WaitForLoadADInterstitial ()
	{
		yield return new WaitForSeconds (3.0f);
		_googleInterstitial.LoadAd (_googleRequest);
	}

	/// <summary>
	/// Raises the interstitial load failed event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	private void OnInterstitialLoadFailed (object sender, System.EventArgs args)
	{
		Debug.Log ("Interstitial load failed - args :  " + args);
		StartCoroutine (WaitForLoadADInterstitial ());
	}

	/// <summary>
	/// Shows the interstitial.
	/// </summary>
	public void ShowInterstitial ()
	{
		if (_adClean) {
			
			return;		
		}

		//if the ad is loaded
		if (_googleInterstitial.IsLoaded ()) {
			
			_googleInterstitial.Show ();		
		} else {
			
		}
	}

	/// <summary>
	/// Caches the reward video.
	/// </summary>
	private void CacheRewardVideo ()
	{
		_rewardUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";
		_googleRewardVideo = GoogleMobileAds.Api.RewardBasedVideoAd.Instance;

		if (_googleRequest == null) {

			_googleRequest = new AdRequest.Builder ().Build ();
		}
		_googleRewardVideo.LoadAd (_googleRequest, _rewardUnitId);

		_googleRewardVideo.OnAdClosed += OnRewardVideoClosed;
		_googleRewardVideo.OnAdFailedToLoad += OnRewardVideoLoadFailed;
		_googleRewardVideo.OnAdRewarded += OnRewardVideoFinished;
	}

	/// <summary>
	/// Determines whether is reward video ready.
	/// </summary>
	/// <returns><c>true</c> if reward video ready; otherwise, <c>false</c>.</returns>
	public bool IsRewardVideoReady ()
	{
		if (_googleRewardVideo.IsLoaded ()) {

			return true;
		}

		return false;
	}

	/// <summary>
	/// Raises the reward video load failed event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	private void OnRewardVideoLoadFailed (object sender, AdFailedToLoadEventArgs args)					
	{						
		Debug.Log ("rewardVideo load failed - args :  " + args.Message);				

		StartCoroutine (WaitForLoadRewardVideo ());						
	}	

	/// <summary>
	/// Waits for load reward video.
	/// </summary>
	/// <returns>The for load reward video.</returns>
	private IEnumerator WaitForLoadRewardVideo ()
	{
		yield return new WaitForSeconds (3.0f);								
		_googleRewardVideo.LoadAd (_googleRequest, _rewardUnitId);
	}

	/// <summary>
	/// Raises the reward video closed event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	private void OnRewardVideoClosed (object sender, System.EventArgs args)
	{
		_googleRewardVideo.LoadAd (_googleRequest, _rewardUnitId);				
		if (_isRewardVideoFinished) {

			_rewardVideoResultCallBack.Invoke (true);
			_isRewardVideoFinished = false;
		} else {

			_rewardVideoResultCallBack.Invoke (false);
		}

		Debug.Log ("RewardVideo closed & finished - " + _isRewardVideoFinished);
	}

	/// <summary>
	/// Raises the reward video finished event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	private void OnRewardVideoFinished (object sender, GoogleMobileAds.Api.Reward args)
	{
		Debug.Log ("RewardVideo finished Event");
		_isRewardVideoFinished = true;
	}

	/// <summary>
	/// Shows the reward video.
	/// </summary>
	/// <param name="result">Result.</param>
	public void ShowRewardVideo (System.Action<bool> result)
	{
		int showResult = 0;
		_isRewardVideoFinished = false;
		_rewardVideoResultCallBack = result;

		switch (showResult) {

		case 0:
			_googleRewardVideo.Show ();
			break;

		case 1:
			break;
		case 2:
			break;
		}
	}

	/// <summary>
	/// Shows the more game.
	/// </summary>
	public void ShowMoreGame ()
	{

	}
}
