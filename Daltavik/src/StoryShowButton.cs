/*
 * Toggles a show-story flag stored as an int in PlayerPrefs under "ShowStory" and swaps the button
 * sprite to match.
 */
using UnityEngine;
using System;

public class StoryShowButton : MonoBehaviour {
	public ShowStoryType isOn;

	public UnityEngine.UI.Image toggleImageUI;

	public ToggleImage images;

	void Start () {
		// An unset key reads as 0, which is Off.
		isOn = (ShowStoryType)PlayerPrefs.GetInt ("ShowStory");
		ChangeImage (isOn);
	}

	void ChangeImage(ShowStoryType type){
		var sprite = type == ShowStoryType.On ? images.on : images.off;
		toggleImageUI.sprite = sprite;
	}

	public void OnClickShowStoryButton(){
		if (isOn == ShowStoryType.On) {
			isOn = ShowStoryType.Off;
		} else {
			isOn = ShowStoryType.On;	
		}
		PlayerPrefs.SetInt ("ShowStory", (int)isOn);

		ChangeImage (isOn);
	}

	[Serializable]
	public class ToggleImage{
		public Sprite on;
		public Sprite off;
	}

	/// <summary>
	/// The stored int is the enum value, so Off must stay 0 and On must stay 1.
	/// </summary>
	public enum ShowStoryType{
		Off,On
	}
}
