/*
 * Checks the options overlay against PlayerPrefs and OptionData, and video capture through
 * LobiRec, whose static capture flag, frame count and post list outlive each test. The recording
 * tests therefore reset those statics and the recording option in finally blocks, so a failed
 * assert does not leave recording on for the next test. Volume, On, Slider and RecStatus read the
 * sound sources, option toggles, sliders and the battle's recording indicator.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Kayac.Lobi.SDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Daltavik.Tests
{
	public class OptionsTests
	{
		const string Options = "Canvas/Overlays/Options/";

		static float Volume(int source)
		{
			// Source 0 carries the BGM volume and source 1 the SE volume, as the slider checks
			// show.
			return SoundManager.instance.GetComponents<AudioSource>()[source].volume;
		}

		static bool On(string toggle)
		{
			return Play.Find(Options + toggle).GetComponent<Toggle>().isOn;
		}

		static Slider Slider(string name)
		{
			return Play.Find(Options + name).GetComponent<Slider>();
		}

		static string RecStatus()
		{
			return Play.Find("Canvas/VideoRecStatus").GetComponent<Image>().sprite.name;
		}

		[Fact]
		public void OptionsShowAndKeepTheSavedValuesAndTheConfirmationGatesRecording()
		{
			Play.Start();
			Play.Do("tap Canvas/Pages/Title/Options");
			// On fresh data every toggle is off and BGM is at full volume.
			Assert.False(On("Speed2x") || On("VideoRecording") || On("AlwaysShowStory"));
			Assert.Equal(1f, Slider("BGM").value);

			Play.Do("tap " + Options + "Speed2x", "tap " + Options + "AlwaysShowStory");
			Assert.Equal(1, PlayerPrefs.GetInt("SPEED_2X"));
			Assert.Equal(1, PlayerPrefs.GetInt("ShowStory"));
			// Volumes change live while sliding and are saved only on close.
			Slider("BGM").value = 0.3f;
			// Setting a slider's value fires its change event, so the sources follow at once while
			// PlayerPrefs still holds the default 1.
			Slider("SE").value = 0.6f;
			Assert.Equal(0.3f, Volume(0));
			Assert.Equal(0.6f, Volume(1));
			Assert.Equal(1f, PlayerPrefs.GetFloat("BGM_VOLUME", 1f));

			// Recording is asked first: cancel turns it off and unticks the toggle, OK keeps it on.
			Play.Do("tap " + Options + "VideoRecording");
			// Ticking the toggle only asks; the option stays off until OK.
			Assert.Equal("バトル中のゲームプレイが録画されますがよろしいですか？", Play.Text("Canvas/Overlays/Message/Text"));
			Assert.False(OptionData.GetVideoRecording());
			Play.Do("tap Canvas/Overlays/Message/Cancel");
			Assert.False(On("VideoRecording") || OptionData.GetVideoRecording());
			Assert.Null(GameObject.Find("Canvas/Overlays/Message"));
			Play.Do("tap " + Options + "VideoRecording", "tap Canvas/Overlays/Message/OK");
			Assert.True(On("VideoRecording") && OptionData.GetVideoRecording());
			// Turning it off asks nothing.
			Play.Do("tap " + Options + "VideoRecording");
			Assert.Null(GameObject.Find("Canvas/Overlays/Message"));
			Assert.False(OptionData.GetVideoRecording());

			Play.Do("tap " + Options + "Close");
			Assert.Null(GameObject.Find("Canvas/Overlays/Options"));
			Assert.Equal(0.3f, PlayerPrefs.GetFloat("BGM_VOLUME"));
			Assert.Equal(0.6f, PlayerPrefs.GetFloat("SE_VOLUME"));

			// A restart of the player on the same data keeps them; the sound starts at the saved volumes.
			Player.Game.Boot();
			Assert.Equal(0.3f, Volume(0));
			Assert.Equal(0.6f, Volume(1));
			Play.Do("tap Canvas/Pages/Title/Options");
			Assert.True(On("Speed2x") && On("AlwaysShowStory"));
			Assert.Equal(0.6f, Slider("SE").value);
			// A battle runs at double speed once its start animation is over.
			Play.Do("tap " + Options + "Close", "tap Canvas/Pages/Title/GameStart", "wait 1.5");
			Assert.Equal(2f, TimeControl.Instance.timeScale);
			Assert.DoesNotContain(Engine.lines, l => l.StartsWith("[exception]"));
		}

		[Fact]
		public void ARecordedBattleIsCapturedFromStartToResultAndPosted()
		{
			Play.Start();
			// The post list is static, so it is cleared before and after.
			LobiRec.posts.Clear();
			GameDataManager.instance.quest = Play.Quest(1, 1);
			OptionData.SetVideoRecording(true);
			try
			{
				Play.Do("tap Canvas/Pages/Title/GameStart");
				// The indicator reads RecOn at once, but capture starts only after the start
				// animation, 1.5 seconds in.
				Assert.Equal("RecOn", RecStatus());
				Assert.False(LobiRec.capturing);
				Play.Do("wait 1.5");
				Assert.True(Play.Printed("[rec] start"));
				Assert.True(LobiRec.frames > 0);

				// The stop button pauses the capture, close resumes it.
				Play.Do("tap Canvas/Stop");
				// Frames stay put through a paused second and grow again after closing.
				int frames = LobiRec.frames;
				Play.Do("wait 1");
				Assert.Equal(frames, LobiRec.frames);
				Play.Do("tap Canvas/Overlays/Pause/Close", "wait 1");
				Assert.True(LobiRec.frames > frames);

				Play.EndBattle(null, load: false);
				Play.Do("tap Canvas/Pages/Result/Canvas/VideoPost");
				Assert.False(LobiRec.capturing);
				var post = Assert.Single(LobiRec.posts);
				// Quest 1-1 posts under NormalStage1.
				Assert.Equal("NormalStage1", post.category);
				// The game's title, then the quest and the time the description gives.
				Assert.Matches(@"^\S+ Normal Stage1-1 " + Regex.Escape(post.description) + "$", post.title);
				// The stop line reports the same frame count as the post.
				Assert.True(Play.Printed("[rec] stop, " + post.frames + " frames"));
				Assert.Null(GameObject.Find("Canvas/Pages/Result/Canvas/VideoPost"));

				// The options' video list shows it.
				Play.Do("tap Canvas/Stop", "tap Canvas/Overlays/Pause/Quit", "tap Canvas/Pages/StageQuestSelect/Back",
					"tap Canvas/Pages/Title/Options", "tap " + Options + "VideoList");
				// Quit with a quest set lands on the quest select page, so Back is needed before
				// the title's Options.
				Assert.True(Play.Printed("[video] 1. " + post.title + " / " + post.description + " (" + post.frames + " frames)"));
				Assert.DoesNotContain(Engine.lines, l => l.StartsWith("[exception]"));
			}
			finally
			{
				OptionData.SetVideoRecording(false);
				LobiRec.capturing = false;
				LobiRec.posts.Clear();
			}
		}

		[Fact]
		public void QuitAndRestartStopACaptureAndNothingIsCapturedWithRecordingOff()
		{
			Play.Start();
			Play.Do("tap Canvas/Pages/Title/GameStart", "wait 1.5");
			// With recording off the indicator reads RecOff, and the result below has no post
			// button.
			Assert.Equal("RecOff", RecStatus());
			Play.Do("tap Canvas/Stop", "tap Canvas/Overlays/Pause/Close");
			Play.EndBattle(null, load: false);
			Assert.False(LobiRec.capturing);
			Assert.DoesNotContain(Engine.lines, l => l.StartsWith("[rec]"));
			Assert.Null(GameObject.Find("Canvas/Pages/Result/Canvas/VideoPost"));

			// Recording is switched on mid-battle; it takes effect at the next restart, which
			// starts a capture after 1.5 seconds.
			OptionData.SetVideoRecording(true);
			try
			{
				Play.Do("tap Canvas/Stop", "tap Canvas/Overlays/Pause/Restart", "wait 1.5");
				Assert.True(LobiRec.capturing);
				Play.Do("tap Canvas/Stop", "tap Canvas/Overlays/Pause/Restart");
				// A second restart stops the running capture first: the last [rec] line's first
				// ten characters must be "[rec] stop".
				Assert.Equal("[rec] stop", Engine.lines.Last(l => l.StartsWith("[rec]")).Substring(0, 10));
				Play.Do("wait 1.5", "tap Canvas/Stop", "tap Canvas/Overlays/Pause/Quit");
				Assert.Equal("Title", Engine.activeScene);
				Assert.False(LobiRec.capturing);
				// Two start lines in all, one per restart; quitting stopped the second capture.
				Assert.Equal(2, Engine.lines.Count(l => l == "[rec] start"));
			}
			finally
			{
				OptionData.SetVideoRecording(false);
				LobiRec.capturing = false;
			}
		}
	}
}
