/*
 * Pause button handler: plays the decide sound, stops TimeControl and shows the "Pause" overlay,
 * and it pauses video capture only when recording is enabled and running.
 */
using UnityEngine;

public class GameUIController : MonoBehaviour {
	public void OnClickStop ()
	{
		SoundManager.instance.PlaySE(SoundManager.SEData.Decide, 0);
		TimeControl.Instance.Stop ();
		UIManager.instance.ShowOverlay ("Pause");
		if (OptionData.GetVideoRecording() && SingletonMonoBehavibour<Daltavik.VideoRecording.VideoRecording>.instance.IsCapturing ()) {
			SingletonMonoBehavibour<Daltavik.VideoRecording.VideoRecording>.instance.PauseRecording ();
		}
	}
}
