/*
 * Each time it is enabled, shows the on sprite when recording is turned on in options and
 * VideoRecording reports support, otherwise the off sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using Daltavik;
using Daltavik.VideoRecording;

[RequireComponent(typeof(Image))]
public class VideoRecStatusView : MonoBehaviour {

    public Sprite onImage;
    public Sprite offImage;

    public void OnEnable()
    {
        GetComponent<Image>().sprite = OptionData.GetVideoRecording() && VideoRecording.instance.IsSupported() ? onImage : offImage;
    }
}
