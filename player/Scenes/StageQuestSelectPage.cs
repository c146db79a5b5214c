// The StageQuestSelect page of the Title scene: the stage and quest scroll views with their contents and arrows,
// the stage, quest and tap hint prefabs, the video ad button and the back button.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
	public static partial class TitleScene
	{
		static partial void AddStageQuestSelect(GameObject pages)
		{
			var o = Node("StageQuestSelect", pages, false);
			var page = o.AddComponent<StageQuestSelectController>();
			page.bgm = BGMData.UI;
			page.stageContent = ScrollView("StageSelect", o, page, "OnStageViewScrollChanged", out page.stageScrollUp, out page.stageScrollDown);
			page.stageContent.AddComponent<VerticalLayoutGroup>();
			page.questContent = ScrollView("QuestSelect", o, page, "OnQuestViewScrollChanged", out page.questScrollUp, out page.questScrollDown);
			page.stagePrefab = Engine.Prefab(() =>
			{
				var s = Button("Stage", null).gameObject;
				Label("Name", s);
				Picture("Image", s);
				Picture("New", s);
				return s;
			});
			page.questPrefab = Engine.Prefab(() =>
			{
				var q = Button("Quest", null).gameObject;
				Label("Name", q);
				Picture("Icon", q);
				Label("BestTime", q);
				Label("Time", q);
				Picture("NewIcon", q);
				var stars = Node("Stars", q);
				for (int i = 1; i <= 3; i++)
				{
					Node("Star" + i, stars).AddComponent<Toggle>();
				}
				return q;
			});
			page.tapPrefab = Engine.Prefab(() => Picture("Tap", null).gameObject);
			page.VideoAdButton = Button("VideoAdButton", o);
			page.videoAdImageList = new List<Sprite> { new Sprite("VideoAd"), new Sprite("VideoAdError") };
			Button("Back", o, page, "OnClickBack");
		}

		/// <summary>
		/// A scroll view with its content, whose position changes go to the page's method, and its up and down arrows.
		/// </summary>
		static GameObject ScrollView(string name, GameObject page, Object target, string method, out GameObject up, out GameObject down)
		{
			var view = Node(name, page);
			var content = Node("Content", view);
			var scroll = view.AddComponent<ScrollRect>();
			scroll.content = (RectTransform)content.transform;
			scroll.onValueChanged.AddPersistentListener(target, method);
			up = Node("Up", view);
			down = Node("Down", view);
			return content;
		}
	}
}
