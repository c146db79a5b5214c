/*
 * Shows interstitial ads after quitting or losing a battle, on a countdown per event stored in
 * PlayerPrefs. At zero the ad shows and the countdown resets to a random value; otherwise it drops
 * by one. Both paths do nothing while ads are off.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using AppAdvisory.Ads;

namespace Daltavik.Advertisements
{
	public class InterstitialAdvertisement : SingletonMonoBehavibour<InterstitialAdvertisement>
	{
		[Header("バトルやめた際の設定")]
		public int minShowQuitAdvertisementCount;
		public int maxShowQuitAdvertisementCount;
		/// <summary>
		/// Must be set before ShowQuitInterstitialAdvertisementIfNeeded for a quit to count; that
		/// method clears it unless ads are off.
		/// </summary>
		[HideInInspector]
		public bool IsNeedCalculateQuitAdvertisements;

		[Header("敗北時の設定")]
		public int minShowLoseAdvertisementCount = 1;
		public int maxShowLoseAdvertisementCount = 4;


		static readonly string QUIT_PREFS_KEY = "QUIT_KEY";
		static readonly string LOSE_PREFS_KEY = "LOSE_INTERSTITIAL";

		void Awake()
		{
			DontDestroyOnLoad (gameObject);
		}

		/// <summary>
		///　プレゼンレイヤーでの使用用
		/// バトルをやめた際の処理
		/// </summary>
		public void ShowQuitInterstitialAdvertisementIfNeeded()
		{
			if(AdvertisementsSettings.noAdvertisements) return;

			if(IsNeedCalculateQuitAdvertisements) {
				int currentCount = PlayerPrefs.GetInt (QUIT_PREFS_KEY, 0);
				if(currentCount == 0) {
					AdsManager.instance.ShowInterstitial();
					PlayerPrefs.SetInt (QUIT_PREFS_KEY, UnityEngine.Random.Range (minShowQuitAdvertisementCount, maxShowQuitAdvertisementCount));
				}
				else {
					currentCount--;
					PlayerPrefs.SetInt (QUIT_PREFS_KEY, currentCount);
				}
			}
			IsNeedCalculateQuitAdvertisements = false;
		}

		/// <summary>
		/// 敗北時の呼出用
		/// </summary>
		public void ShowLoseInterstitialAdvertisementIfNeeded()
		{
			if(AdvertisementsSettings.noAdvertisements) return;
			int currentCount = PlayerPrefs.GetInt (LOSE_PREFS_KEY, 0);
			if(currentCount <= 0) {
				// 広告を表示して現在のカウントを設定する
				AdsManager.instance.ShowInterstitial();
				// Int Random.Range excludes the max, so with 1 and 4 the countdown becomes 1 to 3
				// and the next ad shows on the 2nd to 4th loss after this one.
				PlayerPrefs.SetInt (LOSE_PREFS_KEY, UnityEngine.Random.Range (minShowLoseAdvertisementCount, maxShowLoseAdvertisementCount));
			}
			else {
				currentCount--;
				PlayerPrefs.SetInt (LOSE_PREFS_KEY, currentCount);
			}
		}
	}

}
