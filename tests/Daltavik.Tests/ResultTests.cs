using System.Text.RegularExpressions;
using AppAdvisory.Ads;
using UnityEngine;
using Xunit;

namespace Daltavik.Tests
{
	public class ResultTests
	{
		const string Next = "tap Canvas/Pages/Result/Canvas/Next", Card = "Canvas/Overlays/GetCard/", Close = "tap Canvas/Overlays/GetCard/Close";

		static int Level(int unit)
		{
			return DataService.instance.connection.ExecuteScalar<int>("SELECT num FROM t_user_unit WHERE unit_id = ?", unit);
		}

		static string Text(string name)
		{
			return Play.Text(Card + name);
		}

		[Fact]
		public void AFirstThreeStarWinSavesANewCardALevelUpAndOffersTheVideoCard()
		{
			Play.Start();
			DataService.instance.connection.Execute("UPDATE m_get_card_data SET num = ? WHERE id = ?", 3, 1);
			Play.EndBattle(Play.Quest(1, 1), true);
			Play.Do("wait 1.5");
			Assert.True(Play.Printed("[sound] play CardGet") && Play.Printed("[sound] play Card"));

			// Both cards are saved as the page opens: the knight, three copies, is new at level 1, the soldier goes
			// from 3 to 4.
			Assert.Equal((1, 4), (Level(21), Level(7)));
			Play.Do(Next);
			Assert.Equal(("クリア報酬！", "カード獲得！！", "Knight", "Lv1"), (Text("Title"), Text("DialogTitle"), Text("UnitName"), Text("Level")));
			Assert.Equal(("180", "15"), (Text("Life"), Text("Attack")));
			Assert.NotNull(Play.Find(Card + "New"));
			Assert.Null(GameObject.Find(Card + "Twitter"));

			Play.Do(Close);
			Assert.Equal(("★★★クリア報酬！", "カード獲得！レベルアップ！", "Lv4"), (Text("Title"), Text("DialogTitle"), Text("Level")));
			Assert.Equal(("<color=#7CF781>160(20↑)</color>", "<color=#7CF781>16(2↑)</color>"), (Text("Life"), Text("Attack")));
			Assert.Null(GameObject.Find(Card + "New"));

			// Three stars with the countdown at 0: the video page, and the countdown set anew.
			Play.Do(Close);
			Assert.InRange(PlayerPrefs.GetInt("VIDEOAD"), 0, 4);
			// With no video ready a tap leaves the button for a later try.
			AdsManager.rewardedVideoReady = false;
			try
			{
				Play.Do("tap Canvas/Pages/VideoAd/Show");
			}
			finally
			{
				AdsManager.rewardedVideoReady = true;
			}
			Assert.True(Play.Find("Canvas/Pages/VideoAd/Show").GetComponent<UnityEngine.UI.Button>().interactable);
			Play.Do("tap Canvas/Pages/VideoAd/Show");
			Assert.True(Play.Printed("[ad] video rewardedVideo"));
			Assert.False(Play.Find("Canvas/Pages/VideoAd/Show").GetComponent<UnityEngine.UI.Button>().interactable);
			Assert.Equal("動画広告報酬！", Text("Title"));
			var knight = Text("UnitName") == "Knight";
			Assert.Equal(knight ? 2 : 1, Level(knight ? 21 : 23));
			Play.Do("tap " + Card + "Twitter");
			// The post's hashtag is the game's title.
			Assert.Contains(Engine.lines, l => Regex.IsMatch(l, @"^\[share\] twitter: レアユニットをゲット！#\S+ \(screenshot\)$"));

			// Quest 1-1 has no win story: back to the title with the quest select open.
			Play.Do(Close);
			Assert.Equal("Title", Engine.activeScene);
			Assert.NotNull(Play.Find("Canvas/Pages/StageQuestSelect"));
			Assert.DoesNotContain(Engine.lines, l => l.StartsWith("[exception]"));
		}

		[Fact]
		public void TheVideoOfferWaitsForItsCountdownAndThreeStarsAndALevelPastTheTableStays()
		{
			Play.Start();
			PlayerPrefs.SetInt("VIDEOAD", 1);
			DataService.instance.connection.Execute("UPDATE t_user_unit SET num = ? WHERE unit_id = ?", 5, 7);

			// Level 6 has no parameters: the soldier stays at 5 with no gain shown.
			Play.EndBattle(Play.Quest(1, 1), true);
			Play.Do(Next, Close);
			Assert.Equal(("Lv5", "180"), (Text("Level"), Text("Life")));
			Assert.Equal(5, Level(7));
			// The countdown at 1 skips the offer and goes down.
			Play.Do(Close);
			Assert.Equal("Title", Engine.activeScene);
			Assert.Equal(0, PlayerPrefs.GetInt("VIDEOAD"));

			// Damaged: no three-star card and no offer though the countdown is at 0.
			Play.EndBattle(Play.Quest(1, 1), true, 100f, 10f);
			Play.Do(Next);
			Assert.Equal("クリア報酬！", Text("Title"));
			Play.Do(Close);
			Assert.Equal("Title", Engine.activeScene);
			Assert.Equal(2, Level(21));
		}

		[Fact]
		public void ALossAsksForARetryAndShowsTheInterstitialOnTheFirstLossThenCountsDown()
		{
			Play.Start();
			int ads = AdsManager.interstitialsShown;

			Play.EndBattle(Play.Quest(1, 1), false);
			Play.Do("tap Canvas/Pages/Result/Canvas/Restart");
			Assert.Equal("もう一度同じクエストを行いますか？", Play.Text("Canvas/Overlays/ConfirmDialog/Text"));
			Play.Do("tap Canvas/Overlays/ConfirmDialog/OK");
			Assert.False(Object.FindObjectOfType<GameManager>().hasFinish);

			// Declined on a quest never cleared: its lose story, then the title.
			Play.EndBattle(Play.Quest(1, 1), false);
			Play.Do(Next, "tap Canvas/Overlays/ConfirmDialog/Cancel");
			Assert.Equal("Story", Engine.activeScene);
			Play.Do("tap Canvas/Skip", "wait 1");
			Assert.NotNull(Play.Find("Canvas/Pages/StageQuestSelect"));
			Assert.Equal(ads + 1, AdsManager.interstitialsShown);
			int left = PlayerPrefs.GetInt("LOSE_INTERSTITIAL");
			Assert.InRange(left, 1, 3);

			Play.EndBattle(Play.Quest(1, 2), false);
			Play.Do(Next, "tap Canvas/Overlays/ConfirmDialog/Cancel");
			Assert.Equal("Title", Engine.activeScene);
			Assert.Equal(ads + 1, AdsManager.interstitialsShown);
			Assert.Equal(left - 1, PlayerPrefs.GetInt("LOSE_INTERSTITIAL"));
		}

		[Fact]
		public void TheReviewPromptComesOnceAfterWinningTheReviewQuest()
		{
			Play.Start();
			Play.EndBattle(Play.Quest(3, 9), true, 100f, 10f);
			Play.Do(Next, Close);
			Assert.Equal("Story", Engine.activeScene);
			Play.Do("tap Canvas/Skip", "wait 1");

			Play.Do("tap Canvas/Overlays/ConfirmDialog/OK");
			// The game's store page: an app id in package form.
			Assert.Contains(Engine.lines, l => Regex.IsMatch(l, @"^\[url\] https://play\.google\.com/store/apps/details\?id=[a-z]\w*(\.\w+)+$"));
			Assert.Null(GameObject.Find("Canvas/Overlays/ConfirmDialog"));

			Play.EndBattle(Play.Quest(3, 9), true, 100f, 10f);
			Play.Do(Next, Close);
			Assert.Equal("Title", Engine.activeScene);
			Assert.Null(GameObject.Find("Canvas/Overlays/ConfirmDialog"));
		}

		[Fact]
		public void ABandsLastQuestOpensTheSharingOverlayWithThatBandsNewTotal()
		{
			Play.Start();
			var con = DataService.instance.connection;
			con.Execute("UPDATE m_quest SET clear_status = ?, best_time = ? WHERE stage_id <= ? AND quest_id != ?", 1, 30, 8, 10);
			int others = con.ExecuteScalar<int>("SELECT COUNT(*) FROM m_quest WHERE stage_id <= ? AND quest_id != ?", 8, 10);
			// The title read the total before these clears and keeps it.
			Assert.Equal(0f, TotalTimeStore.instance.normalTotalTime);

			Play.EndBattle(Play.Quest(8, 10), true, 100f, 10f);
			Play.Do(Next, Close, "tap Canvas/Skip", "wait 1");
			var time = GameUtils.toTimeFormat3(30f * others + 100f);
			Assert.Equal("Normalモードクリアおめでとう！！\n合計タイム: " + time, Play.Text("Canvas/Overlays/Sharing/Message"));
			Play.Do("tap Canvas/Overlays/Sharing/Facebook");
			// The game's title leads the post and comes back as its hashtag.
			Assert.Contains(Engine.lines, l => Regex.IsMatch(l, @"^\[share\] facebook: (\S+)Normalモードクリア！ Time: " + Regex.Escape(time) + @" #\1 \(screenshot\)$"));
			Assert.True(Play.Printed("[toast] 投稿しました"));
			Play.Do("tap Canvas/Overlays/Sharing/Close");
			Assert.Null(GameObject.Find("Canvas/Overlays/Sharing"));
			Assert.DoesNotContain(Engine.lines, l => l.StartsWith("[exception]"));
		}
	}
}
