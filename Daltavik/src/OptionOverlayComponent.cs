/*
 * Binds the option overlay's toggles and sliders to stored option values, writing most changes
 * straight back to OptionData. Show copies the saved values into the controls, and
 * OnChangeVideoRecording ignores changes until the first Show has run. Turning video recording on
 * asks for confirmation first. Volume sliders change the live SoundManager volume, but the values
 * are only stored when SaveBGMAndSESettings is called.
 */
using UnityEngine;
using UnityEngine.UI;
using Daltavik.Data;
using Daltavik.VideoRecording;

public class OptionOverlayComponent : BaseOverlayComponent,IOverlayUIContorller {
	public Toggle speed2x;
	public Toggle videoRecording;

	/// <summary>
	/// Stays false until the first Show, so toggle changes raised while Show fills in the saved
	/// values do not open the recording dialog.
	/// </summary>
	bool hasInitialized = false;

	public Slider bgmSlider;
	public Slider seSlider;

	public Toggle alwaysShowStory;

	public override void Show (object data)
	{
		speed2x.isOn = OptionData.GetSpeed2x ();
		videoRecording.isOn = OptionData.GetVideoRecording ();
		base.Show (data);
		hasInitialized = true;

		bgmSlider.value = OptionData.GetBGMVolume ();
		seSlider.value = OptionData.GetSEVolume ();

		alwaysShowStory.isOn = OptionData.GetAlwaysShowStory ();
	}



	public void Hide(){
	}

	public void OnChangeSpeed2x(bool val){
		OptionData.SetSpeed2x (val);
	}

	public void OnChangeVideoRecording(bool val){
		if (!hasInitialized) {
			return;
		}
		// Turning recording on saves true only when the dialog's callback runs. Closing the dialog
		// saves false and switches the toggle back off.
		if (val) {
			UIManager.instance.ShowOverlay ("Message", new DialogOverlayComponent.DialogArguments {
				text = "バトル中のゲームプレイが録画されますがよろしいですか？",
				callback = () => OptionData.SetVideoRecording(true),
				closeCallback = () =>  {
					OptionData.SetVideoRecording(false); 
					videoRecording.isOn = false; }
			});
		} else {
			OptionData.SetVideoRecording(false);
		}

	}

	public void OnClickVideoList(){
		VideoRecording.instance.PresentVideoList ();
	}

	public void OnChangeBGMValue(float v){
		SoundManager.instance.SetBGMVolume (v);
	}

	public void OnChangeSEValue(float v){
		SoundManager.instance.SetSEVolume (v);
	}

	public void OnToggleAlwaysStoryShow(bool v){
		OptionData.SetAlwaysShowStory (v);
	}

	public void OnClickPrivacyPolicy(){
		Application.OpenURL ("http://blog.example/archives/14066824.html");
	}

	/// <summary>
	/// Persists the current slider positions. The change handlers above only adjust SoundManager,
	/// so without this call the volumes last only for the session.
	/// </summary>
	public void SaveBGMAndSESettings(){
		OptionData.SetBGMVolume (bgmSlider.value);
		OptionData.SetSEVolume (seSlider.value);
	}
}
