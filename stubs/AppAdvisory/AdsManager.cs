// Stand-in for AppAdvisory.Ads (ad mediation): AdsManager, plain: ready (a test may say a video is not), shows end at once; interstitials are counted.
using System;
using UnityEngine;

namespace AppAdvisory.Ads
{
	public class AdIds
	{
		public string rewardedVideoZoneUnityAds = "rewardedVideo";
	}

	public class AdsManager
	{
		public static readonly AdsManager instance = new AdsManager();

		// How many interstitials were shown (tests read and reset it).
		public static int interstitialsShown;

		// Whether a rewarded video is ready (tests set it).
		public static bool rewardedVideoReady = true;

		public AdIds adIds = new AdIds();

		public bool IsReadyInterstitial()
		{
			return true;
		}

		public void ShowInterstitial()
		{
			interstitialsShown++;
			Engine.Print("[ad] interstitial");
		}

		public bool IsReadyRewardedVideo()
		{
			return rewardedVideoReady;
		}

		public void ShowRewardedVideo(Action<bool> callback)
		{
			Engine.Print("[ad] rewarded video");
			if (callback != null) {
				callback(true);
			}
		}
	}
}
