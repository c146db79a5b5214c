/*
 * Static getters and setters for player options. Speed, story and volume settings persist in
 * PlayerPrefs, with booleans stored as ints 1 and 0. Video recording lives only in a static field,
 * so it is not saved between runs.
 */
using UnityEngine;

public static class OptionData
{
	static readonly string SPEED_2X_KEY = "SPEED_2X";
	static readonly string BGM_VOLUME_KEY = "BGM_VOLUME";
	static readonly string SE_VOLUME_KEY = "SE_VOLUME";
	static readonly string ALWAYS_STORY_SHOW_KEY = "ShowStory";
	static readonly int FALSE = 0;
	static readonly int TRUE = 1;
	public static bool GetSpeed2x()
	{
		// Any stored value other than 1 reads as false, and with no key the default 0 gives false.
		return PlayerPrefs.GetInt (SPEED_2X_KEY, FALSE) == TRUE;
	}
	public static void SetSpeed2x(bool val)
	{
		PlayerPrefs.SetInt (SPEED_2X_KEY, val ? TRUE : FALSE);
	}

	static bool videoRecording;
	public static bool GetVideoRecording()
	{
		return videoRecording;
	}
	public static void SetVideoRecording(bool val)
	{
		videoRecording = val;
	}

	public static float GetBGMVolume()
	{
		// Volumes default to 1 when never set.
		return PlayerPrefs.GetFloat (BGM_VOLUME_KEY, 1f);
	}
	public static void SetBGMVolume(float v)
	{
		PlayerPrefs.SetFloat (BGM_VOLUME_KEY, v);
	}

	public static float GetSEVolume()
	{
		return PlayerPrefs.GetFloat (SE_VOLUME_KEY, 1f);
	}
	public static void SetSEVolume(float v)
	{
		PlayerPrefs.SetFloat (SE_VOLUME_KEY, v);
	}


	public static bool GetAlwaysShowStory()
	{
		return PlayerPrefs.GetInt (ALWAYS_STORY_SHOW_KEY, FALSE) == TRUE;
	}
	public static void SetAlwaysShowStory(bool v)
	{
		PlayerPrefs.SetInt (ALWAYS_STORY_SHOW_KEY, v ? TRUE : FALSE);
	}
}
