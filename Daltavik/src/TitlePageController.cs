/*
 * Drives the title screen. On scene start it sets the music, resets the page manager and checks
 * for a tagged GameDataManager. If that object says the player has just come back from a quest, it
 * reopens quest selection for the quest's stage range and may show a dialog or an interstitial;
 * otherwise it shows the title page. It may then open a sharing overlay after a win on a range's
 * final quest. The buttons play a confirm sound and open pages or overlays through UIManager, and
 * the shop and ranking buttons run coroutines that keep a loading overlay up during network work.
 */
using AppAdvisory.Ads;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Daltavik;
using Daltavik.Advertisements;
using Daltavik.Data;
using Daltavik.Services;
using Daltavik.Services.Ranking;

public class TitlePageController : MonoBehaviour, IUIPageController
{
    public GameObject DebugButton;
    public BGMData bgm = BGMData.UI;

    // Use this for initialization
    private IEnumerator Start()
    {
        SoundManager.instance.PlayBGM(bgm, false, true);
        SoundManager.instance.SetBGMVolume(OptionData.GetBGMVolume());
        // Clears UIManager's page and overlay histories, so the ShowPage calls below start from an
        // empty history.
        UIManager.instance.Initialize();

        // NOTE: ゲームのリトライや戻るをした時
        var manager = GameObject.FindGameObjectWithTag("GameDataManager");
        // The quest path runs only when the tagged object has showQuestSelectd set and holds a
        // quest. The tagged object is assumed to carry a GameDataManager component.
        if (manager != null && manager.GetComponent<GameDataManager>().showQuestSelectd && manager.GetComponent<GameDataManager>().quest != null)
        {
            var gdm = manager.GetComponent<GameDataManager>();
            var stageId = gdm.quest.stage_id;
            // The quest's stage id is replaced by the first stage of its range, tested in the
            // order normal, hard, ex. For example, if normal ended at stage 10 and hard at 20,
            // stage 15 would open stages from the hard start through 20. Any id past the hard end
            // falls to the ex range.
            var endStageId = 0;
            // Stage範囲更新のイベント時　
            if (stageId <= StageQuestDataConstants.endNormalStageQuestData.stageId)
            {
                stageId = StageQuestDataConstants.startNormalStageQuestData.stageId;
                endStageId = StageQuestDataConstants.endNormalStageQuestData.stageId;
            }
            else if (stageId <= StageQuestDataConstants.endHardStageQuestData.stageId)
            {
                stageId = StageQuestDataConstants.startHardStageQuestData.stageId;
                endStageId = StageQuestDataConstants.endHardStageQuestData.stageId;
            }
            else
            {
                stageId = StageQuestDataConstants.startExStageQuestData.stageId;
                endStageId = StageQuestDataConstants.endExStageQuestData.stageId;
            }
            // Title is shown first, so the history reads Title, StageQuestSelect and
            // UIManager.Back from quest selection returns to the title page.
            UIManager.instance.ShowPage("Title");
            UIManager.instance.ShowPage("StageQuestSelect", new StageQuestSelectController.StageQuestArguments { startStageId = stageId, endStageId = endStageId });

            var isWin = gdm.previousBattleStatus == GameDataManager.BattleStatus.Win;
            // The confirm dialog appears only after a win on the single review quest, and only
            // while the REVIEW preference is still 0. Setting it to 1 right after limits it to one
            // showing. The dialog and the lose interstitial never both run.
            if (gdm.quest.stage_id == StageQuestDataConstants.reviewStageQuestData.stageId && gdm.quest.quest_id == StageQuestDataConstants.reviewStageQuestData.questId && isWin && PlayerPrefs.GetInt("REVIEW", 0) == 0)
            {
                UIManager.instance.ShowConfirmDialog();
                PlayerPrefs.SetInt("REVIEW", 1);
            }

            // N/F敗北時にのみ余裕がある場合はクエスト単位の広告を出す
            else if (gdm.previousBattleStatus == GameDataManager.BattleStatus.Lose && gdm.quest != null && AdsManager.instance.IsReadyInterstitial())
            {
                // Reached only after a loss with an interstitial ready. InterstitialAdvertisement
                // decides whether one is actually shown.
                InterstitialAdvertisement.instance.ShowLoseInterstitialAdvertisementIfNeeded();
            }
            // Both branches make this call, so every title start checks the quit interstitial.
            InterstitialAdvertisement.instance.ShowQuitInterstitialAdvertisementIfNeeded();
        }
        // NOTE: 何かクエストを直前に開いていてパワーアップや他の画面で戻った時
        else
        {
            InterstitialAdvertisement.instance.ShowQuitInterstitialAdvertisementIfNeeded();
            // On this path the title page appears at the end of the frame, after the
            // quit-interstitial request.
            yield return new WaitForEndOfFrame();
            UIManager.instance.ShowPage("Title");
        }
        // Cleared once either branch has made its quit-ad call.
        InterstitialAdvertisement.instance.IsNeedCalculateQuitAdvertisements = false;

        // Runs after page setup on both paths.
        ShowSharingViewIfNeeded();
    }

    /// <summary>
    /// With no tagged GameDataManager in the scene there was no battle, so nothing is offered.
    /// </summary>
    private void ShowSharingViewIfNeeded()
    {
        var manager = GameObject.FindGameObjectWithTag("GameDataManager");
        if (manager == null)
        {
            return;
        }
        var gdm = manager.GetComponent<GameDataManager>();

        // クリアしたらシェアポップアップを出す
        var isWin = gdm.previousBattleStatus == GameDataManager.BattleStatus.Win;
        if (isWin)
        {
            // Only a win on the last quest of the normal, hard or ex range qualifies. Unlike
            // Start, showQuestSelectd is not checked here.
            if (gdm.IsSameQuest(StageQuestDataConstants.endNormalStageQuestData) ||
                gdm.IsSameQuest(StageQuestDataConstants.endHardStageQuestData) ||
                gdm.IsSameQuest(StageQuestDataConstants.endExStageQuestData))
            {
                // The stage's total time is updated before the overlay opens.
                TotalTimeStore.instance.UpdateTotalTime(gdm.quest.stage_id);

                SharingUIComponent.SharingArgument args = new SharingUIComponent.SharingArgument();
                args.data = gdm.quest;
                args.next = () =>
                {

                };
                UIManager.instance.ShowOverlay("Sharing", args);
            }
        }
    }


    public void OnClickOkButton()
    {
        // Opens a fixed store-listing address through Application.OpenURL.
        var url = "https://play.google.com/store/apps/details?id=jp.team.lanbenor.daltavik";
        Application.OpenURL(url);
    }

    /// <summary>
    /// The title page needs no setup or teardown when UIManager shows or hides it; these methods
    /// exist to satisfy IUIPageController.
    /// </summary>
    public void Show(object data)
    {

    }

    public void Hide()
    {

    }

    /// <summary>
    /// UIManager.Back calls this when the title page becomes current again, and the UI music is
    /// requested again.
    /// </summary>
    public void OnBack()
    {
        SoundManager.instance.PlayBGM(bgm, false, true);
    }

    public void OnClickGameStart()
    {
        // Switches scenes directly, with no sound effect and no page-history entry.
        SceneManager.LoadScene("Card");
    }

    public void OnClickDeckEdit()
    {
        SoundManager.instance.PlaySE(SoundManager.SEData.Decide);
        UIManager.instance.ShowPage("DeckEdit");
    }

    public void OnClickDebugMenu()
    {
        SceneManager.LoadScene("Debug");
    }

    public void OnClickStageQuestSelect()
    {
        SoundManager.instance.PlaySE(SoundManager.SEData.Decide);
        UIManager.instance.ShowPage("StageQuestSelect");
    }

    public void OnClickOptionButton()
    {
        SoundManager.instance.PlaySE(SoundManager.SEData.Decide);
        UIManager.instance.ShowOverlay("Options");
    }

    public void OnClickRankingButton()
    {
        SoundManager.instance.PlaySE(SoundManager.SEData.Decide);
        // A coroutine is used so that each score send can be awaited across frames.
        StartCoroutine(LoadRanking());
    }

    public void OnClickShop()
    {
        SoundManager.instance.PlaySE(SoundManager.SEData.Decide);
        StartCoroutine(LoadShop());
    }

    IEnumerator LoadShop()
    {
        // Without a connection only a dialog appears, and the loading overlay is never opened.
        if (!NetworkConnection.instance.IsConnected())
        {
            UIManager.instance.ShowDialog("ネットワークにつながっておりません。", null);
            yield break;
        }

        UIManager.instance.ShowLoading();

        // A new purchasing manager is created on each shop press.
        var manager = PurchasingManager.CreateInstance();
        manager.Intialize(reason =>
        {
            // When the initialization callback reports no reason, the no-advertisements setting is
            // switched on before the shop page reads it.
            if (!reason.HasValue)
                AdvertisementsSettings.noAdvertisements = true;
        });
        // Waits one frame, then polls every frame until the manager reports that it is
        // initialized.
        yield return null;

        yield return new WaitUntil(() => manager.IsInitialized());

        // Loading is hidden before either outcome is shown.
        UIManager.instance.HideLoading();

        if (!manager.error.HasValue)
        {
            // The Shop page receives the no-advertisements flag as its data.
            UIManager.instance.ShowPage("Shop", AdvertisementsSettings.noAdvertisements);
        }
        else
        {
            UIManager.instance.ShowDialog("Errorが発生しました。\nError: " + manager.error.ToString(), null);
        }
    }
    IEnumerator LoadRanking()
    {
        // The loading overlay stays up through all sends and is hidden on both success and error.
        UIManager.instance.ShowLoading();

        // When ranking is not initialized, no scores are sent and the list is shown at once.
        if (DaltavikRanking.instance.IsInitialized())
        {
            // Scores go out in the order normal, hard, ex, each only if enabled. Each send is
            // awaited through IsDone before its response is read, and the first nonzero
            // status_code stops the remaining sends.
            if (DaltavikRanking.instance.EnableSendNormalScore())
            {
                // The score is StageQuestDataModel's total time from the range's first stage id to
                // its last.
                var time = StageQuestDataModel.GetTotalTime(StageQuestDataConstants.startNormalStageQuestData.stageId, StageQuestDataConstants.endNormalStageQuestData.stageId);
                DaltavikRanking.instance.SendNormalScore(time);
                yield return new WaitUntil(() => DaltavikRanking.instance.IsDone);

                var res = DaltavikRanking.instance.res;
                // A null response or a status_code of 0 counts as success, and the next range is
                // tried.
                if (res != null && res.status_code != 0)
                {
                    // The dialog opens in HideLoading's callback, after the 0.3 s fade has
                    // finished and the loading canvas is off. For example, status_code 5 ends the
                    // message with "status_code: 5".
                    UIManager.instance.HideLoading(() =>
                    {
                        UIManager.instance.ShowDialog("Errorが発生しました.\nstatus_code: " + res.status_code.ToString(), null);
                    });
                    yield break;
                }
            }

            if (DaltavikRanking.instance.EnableSendHardScore())
            {
                var time = StageQuestDataModel.GetTotalTime(StageQuestDataConstants.startHardStageQuestData.stageId, StageQuestDataConstants.endHardStageQuestData.stageId);
                DaltavikRanking.instance.SendHardScore(time);
                yield return new WaitUntil(() => DaltavikRanking.instance.IsDone);

                var res = DaltavikRanking.instance.res;
                if (res != null && res.status_code != 0)
                {
                    UIManager.instance.HideLoading(() =>
                    {
                        UIManager.instance.ShowDialog("Errorが発生しました.\nstatus_code: " + res.status_code.ToString(), null);
                    });
                    yield break;
                }
            }

            if (DaltavikRanking.instance.EnableSendExStageScore())
            {
                var time = StageQuestDataModel.GetTotalTime(StageQuestDataConstants.startExStageQuestData.stageId, StageQuestDataConstants.endExStageQuestData.stageId);
                DaltavikRanking.instance.SendExStageScore(time);
                yield return new WaitUntil(() => DaltavikRanking.instance.IsDone);

                var res = DaltavikRanking.instance.res;
                if (res != null && res.status_code != 0)
                {
                    UIManager.instance.HideLoading(() =>
                    {
                        UIManager.instance.ShowDialog("Errorが発生しました.\nstatus_code: " + res.status_code.ToString(), null);
                    });
                    yield break;
                }
            }
        }

        // Reached after every enabled send succeeds, or when ranking was not initialized.
        DaltavikRanking.instance.ShowRankingList();
        UIManager.instance.HideLoading();

        yield return null;
    }
}
