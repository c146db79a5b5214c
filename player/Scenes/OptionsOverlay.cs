// The Options overlay of the Title scene: its toggles and sliders bound to their handlers, close, privacy policy
// and video list buttons, the end of its hide animation; and the Message dialog that asks before recording.
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
	public static partial class TitleScene
	{
		static partial void AddOptions(GameObject overlays)
		{
			var o = Node("Options", overlays, false);
			var options = o.AddComponent<OptionOverlayComponent>();
			o.AddComponent<Animator>().AddEvent("hide", 0.3f, "OnCloseAnimationFinish");
			options.speed2x = OptionToggle("Speed2x", o, options, "OnChangeSpeed2x");
			options.videoRecording = OptionToggle("VideoRecording", o, options, "OnChangeVideoRecording");
			options.bgmSlider = OptionSlider("BGM", o, options, "OnChangeBGMValue");
			options.seSlider = OptionSlider("SE", o, options, "OnChangeSEValue");
			options.alwaysShowStory = OptionToggle("AlwaysShowStory", o, options, "OnToggleAlwaysStoryShow");
			Button("Close", o, options, "OnClickClose").onClick.AddPersistentListener(options, "SaveBGMAndSESettings");
			Button("PrivacyPolicy", o, options, "OnClickPrivacyPolicy");
			Button("VideoList", o, options, "OnClickVideoList");

			Dialog("Message", overlays);
		}

		static Toggle OptionToggle(string name, GameObject parent, Object target, string method)
		{
			var t = Node(name, parent).AddComponent<Toggle>();
			t.onValueChanged.AddPersistentListener(target, method);
			return t;
		}

		static Slider OptionSlider(string name, GameObject parent, Object target, string method)
		{
			var s = Node(name, parent).AddComponent<Slider>();
			s.onValueChanged.AddPersistentListener(target, method);
			return s;
		}
	}
}
