/*
 * Test screen for Unity Ads: Awake initializes the SDK on supported platforms, and two IMGUI
 * buttons show either the default placement or the "rewardedVideo" placement.
 */
using UnityEngine;
using UnityEngine.Advertisements;


public class TestVidoAds : MonoBehaviour
{
    //Unity Ads Manager->Add New Projectで取得したID
    private readonly string ID = "YOUR_UNITY_ADS_GAME_ID";

    void Awake()
    {
        if (Advertisement.isSupported)
        {
            Debug.Log(Application.platform + " supported by Advertisement");
            Advertisement.Initialize(ID);  //初期化
        }
        else
        {
            Debug.Log(Application.platform + " not supported by Advertisement");
        }
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 100, 60), "Default Ads"))
        {
            // An ad is shown only when the placement is ready, the SDK is initialized and no ad is
            // already showing, so repeated presses during playback do nothing.
            if (Advertisement.IsReady() && Advertisement.isInitialized && !Advertisement.isShowing)
            {
                // The result callback discards the ShowResult, so nothing follows from how the ad
                // ended.
                ShowOptions option = new ShowOptions() { resultCallback = (_) => { } };
                Advertisement.Show(null, option);
            }
        }
        if (GUI.Button(new Rect(0, 70, 100, 60), "Rewarded Ads"))
        {
            // Same checks as the default button, applied to the "rewardedVideo" placement.
            if (Advertisement.IsReady("rewardedVideo") && Advertisement.isInitialized && !Advertisement.isShowing)
            {
                Advertisement.Show("rewardedVideo", new ShowOptions() { resultCallback = (_) => { } });
            }
        }
    }
}
