/*
 * Tests the Story scene: reaching it from a quest that has a start story, and how script commands
 * set the background and text-box fades, highlight the speaking side, fill the name and message,
 * and start the BGM. It also checks how a story ends, going to the title or to Card according to
 * GameDataManager.moveType, whether the player taps through or presses Skip. StartStory sets
 * storyFile and moveType on the GameDataManager before loading the scene directly, the way the
 * quest select or the result page leaves them.
 */
using Daltavik.Story;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Daltavik.Tests
{
	public class StoryTests
	{
		/// <summary>
		/// Color of the named image under Canvas, used to check tints and fade alphas.
		/// </summary>
		static Color Color(string image)
		{
			return Play.Find("Canvas/" + image).GetComponent<Image>().color;
		}

		/// <summary>
		/// Loads the Story scene on a script as the quest select or the result page leaves it.
		/// </summary>
		static void StartStory(string file, MoveType move)
		{
			Play.Start();
			var gdm = Object.FindObjectOfType<GameDataManager>();
			gdm.storyFile = file;
			gdm.moveType = move;
			Engine.LoadScene("Story");
			Engine.Run(0.1f);
		}

		[Fact]
		public void AQuestWithAStartStoryGoesThroughTheStoryToCard()
		{
			Play.Start();
			// On fresh data quest 1-1 has never been played, so its start story plays before the
			// battle.
			Play.Do("tap Canvas/Pages/Title/Normal", "tap Canvas/Pages/StageQuestSelect/StageSelect/Content/Stage(Clone)",
				"tap Canvas/Pages/StageQuestSelect/QuestSelect/Content/Quest(Clone)", "wait 1");

			Assert.Equal("Story", Engine.activeScene);
			Assert.Equal("騎士", Play.Text("Canvas/NameBox/Name"));
			Play.Do("tap Canvas/TapArea");
			Assert.Equal("返り討ちにしてくれる。", Play.Text("Canvas/MessageBox/Message"));
			// One tap shows the next line but does not end the story yet.
			Assert.False(StageQuestSelectTests.CardAsked());
			Play.Do("tap Canvas/TapArea", "wait 0.5");
			Assert.True(StageQuestSelectTests.CardAsked());
		}

		[Fact]
		public void AStoryScriptsCommandsChangeTheImagesTextsAndBgm()
		{
			StartStory("story_start", MoveType.Title);

			Assert.True(Play.Printed("[sound] play OUKOKUGUN"));
			// Shortly after loading, the background is partway through its fade-in while the
			// message box is still hidden.
			Assert.InRange(Color("Background").a, 0.01f, 0.99f);
			Assert.Equal(0f, Color("MessageBox").a);
			Engine.Run(0.5f);
			Assert.Equal(1f, Color("Background").a);
			Assert.Equal((1f, 1f), (Color("MessageBox").a, Color("NameBox").a));
			// The speaking side is white and the other side grey.
			Assert.Equal(UnityEngine.Color.white, Color("Left"));
			Assert.Equal(UnityEngine.Color.gray, Color("Right"));
			Assert.Equal("騎士", Play.Text("Canvas/NameBox/Name"));
			Assert.Equal("魔王軍が国境に迫っています。\n出撃しましょう！", Play.Text("Canvas/MessageBox/Message"));
			Assert.Equal(1f, Play.Find("Canvas/MessageBox/Message").GetComponent<Text>().color.a);

			Play.Do("tap Canvas/TapArea", "wait 0.2");
			// The next line swaps the highlight to the other side.
			Assert.Equal(UnityEngine.Color.gray, Color("Left"));
			Assert.Equal(UnityEngine.Color.white, Color("Right"));
			Assert.Equal("魔王軍", Play.Text("Canvas/NameBox/Name"));

			// The text boxes fade out and the story ends in the title.
			Play.Do("tap Canvas/TapArea", "wait 0.5");
			// moveType Title sends the finished story back to the title.
			Assert.Equal("Title", Engine.activeScene);
		}

		[Fact]
		public void ANoneCommandWaitsForATapAnEmptyNameKeepsTheLastAndSkipLeaves()
		{
			StartStory("story_lose", MoveType.Battle);

			Assert.True(Play.Printed("[sound] play URAGIRI"));
			Assert.Equal("その程度か。", Play.Text("Canvas/MessageBox/Message"));
			Play.Do("tap Canvas/TapArea");
			// The first tap lands on a command that waits for a tap, so the message is unchanged.
			Assert.Equal("その程度か。", Play.Text("Canvas/MessageBox/Message"));
			Play.Do("tap Canvas/TapArea");
			Assert.Equal("出直してくるがいい。", Play.Text("Canvas/MessageBox/Message"));
			// The name box still shows the earlier speaker, because a line with an empty name
			// keeps the last one.
			Assert.Equal("魔王軍", Play.Text("Canvas/NameBox/Name"));

			Play.Do("tap Canvas/Skip");
			// Skip leaves at once; with moveType Battle it goes to Card.
			Assert.True(StageQuestSelectTests.CardAsked());
		}
	}
}
