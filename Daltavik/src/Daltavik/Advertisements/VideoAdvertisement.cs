/*
 * Static wrappers that show a rewarded video and report the outcome through a ShowResult callback.
 * All four readiness checks ask AdsManager the same question. With ads off the callback gets
 * Finished at once. A false return means nothing was shown and the callback was not called.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using AppAdvisory.Ads;

namespace Daltavik.Advertisements {
	public class VideoAdvertisement {
		public static bool IsInitialized() {
			return AdsManager.instance.IsReadyRewardedVideo();
		}
	
		public static bool IsSupported() {
			return AdsManager.instance.IsReadyRewardedVideo();
		}

		public static bool IsReady() {
			return AdsManager.instance.IsReadyRewardedVideo();
		}

		public static bool IsRewardVideoReady() {
			return AdsManager.instance.IsReadyRewardedVideo ();
		}

		/// <param name="finishCallback">成功＆失敗を返す</param>
		public static bool Show(Action<ShowResult> finishCallback) {
			if (AdvertisementsSettings.noAdvertisements) {
				finishCallback (ShowResult.Finished);
				return true;
			}
			// Plays the default Unity Ads placement; the null check lets callers pass no callback
			// on this path.
			if (IsInitialized() && !Advertisement.isShowing && IsReady()) {
				var options = new ShowOptions();
				options.resultCallback = res => {
					if (finishCallback != null) {
						finishCallback(res);
					}
				};
				Advertisement.Show(options: options);
				return true;
			}
			else return false;
		}

		
		/// <summary>
		/// 広告を表示する。広告の初期化やisReady、isSupported、フォールバック処理を含む
		/// </summary>
		/// <param name="finishCallback">完了か失敗の通知を返す</param>
		public static bool ShowRewardVideo(Action<ShowResult> finishCallback)
		{
			if (AdvertisementsSettings.noAdvertisements) {
				finishCallback (ShowResult.Finished);
				return true;
			}
			// Tries the Unity Ads rewarded zone from AdsManager's ID settings first. If that is
			// unsupported or not ready, it falls back to AdsManager's own rewarded video, whose
			// bool maps to Finished or Failed.
			if (Advertisement.isSupported) {
				string zone = AdsManager.instance.adIds.rewardedVideoZoneUnityAds;
				if (Advertisement.IsReady (zone)) {
					Advertisement.Show (zone, new ShowOptions { resultCallback = finishCallback });
					return true;
				}
			} 
			if (IsInitialized () && IsRewardVideoReady ()) {
				AdsManager.instance.ShowRewardedVideo(v => {
					if(v) {
						finishCallback(ShowResult.Finished);
					}
					else {
						finishCallback(ShowResult.Failed);
					}
				});
				return true;
			}
			else return false;
		}
	}
}
