/*
 * Plays music and effects from one object that persists across scenes. Awake adds one AudioSource
 * for BGM and seChannelNum sources for effects, each at the volume read from OptionData. PlayBGM
 * either switches at once or starts FadeOutAndPlay, and both paths end in Play, which restores
 * bgmVolume. fadeCoroutine marks a running fade, so volume changes and new requests can wait for
 * it or cancel it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// BGMとSEを鳴らす。シーンをまたいで残る
/// </summary>
public class SoundManager : SingletonMonoBehavibour<SoundManager> {

	/// <summary>
	/// None is -1, so the first effect is 0, as in BGMData; seClips is indexed by the value.
	/// </summary>
	public enum SEData {
		None = -1,
		UnitIncomeUp,
		Cancel,
		Decide,
		Card,
		Window,
		DeckError,
		GameStart,
		CardGet,
		Heal,
		Fire,
		Hit,
	}

	/// <summary>
	/// BGMDataの順のクリップ
	/// </summary>
	public List<AudioClip> bgmClips = new List<AudioClip>();
	/// <summary>
	/// SEDataの順のクリップ
	/// </summary>
	public List<AudioClip> seClips = new List<AudioClip>();
	/// <summary>
	/// SEのチャンネル数(0から5まで使われる)
	/// </summary>
	public int seChannelNum = 6;
	/// <summary>
	/// フェードアウトの時間
	/// </summary>
	public float fadeTime = 0.5f;

	AudioSource bgmSource;
	List<AudioSource> seSources = new List<AudioSource>();
	BGMData currentBGM = BGMData.None;
	float bgmVolume;
	float seVolume;
	Coroutine fadeCoroutine;

	void Awake () {
		DontDestroyOnLoad(gameObject);
		bgmVolume = OptionData.GetBGMVolume();
		seVolume = OptionData.GetSEVolume();
		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.volume = bgmVolume;
		for (int i = 0; i < seChannelNum; i++) {
			var source = gameObject.AddComponent<AudioSource>();
			source.volume = seVolume;
			seSources.Add(source);
		}
	}

	/// <summary>
	/// SEをチャンネルのAudioSourceで鳴らす(Noneは鳴らさない)
	/// </summary>
	public void PlaySE(SEData se, int channel = 0) {
		if (se == SEData.None) {
			return;
		}
		// channel must be below seChannelNum, and a new effect on a busy channel cuts off the one
		// playing there.
		var source = seSources[channel];
		source.clip = seClips[(int)se];
		source.volume = seVolume;
		source.Play();
	}

	/// <summary>
	/// BGMを切り替える。同じ曲なら鳴らし続け、Noneなら止める。fadeなら前の曲をフェードアウトしてから
	/// </summary>
	public void PlayBGM(BGMData bgm, bool fade = false, bool loop = true) {
		if (bgm == currentBGM) {
			return;
		}
		// This is set before any fade ends, so asking again for the same track mid-fade does
		// nothing.
		currentBGM = bgm;
		if (fadeCoroutine != null) {
			StopCoroutine(fadeCoroutine);
			fadeCoroutine = null;
		}
		if (fade && bgmSource.isPlaying) {
			fadeCoroutine = StartCoroutine(FadeOutAndPlay(bgm, loop));
		} else {
			Play(bgm, loop);
		}
	}

	IEnumerator FadeOutAndPlay(BGMData bgm, bool loop) {
		// The fade starts from the current volume, so a fade cut short by a new request continues
		// from where it had reached.
		float startVolume = bgmSource.volume;
		float t = 0f;
		while (t < fadeTime) {
			t += Time.deltaTime;
			// The fade is linear: with fadeTime 0.5, after 0.25 s the volume is half of
			// startVolume.
			bgmSource.volume = startVolume * Mathf.Max(0f, 1f - t / fadeTime);
			yield return null;
		}
		fadeCoroutine = null;
		Play(bgm, loop);
	}

	void Play(BGMData bgm, bool loop) {
		bgmSource.Stop();
		// This resets the volume that a fade lowered.
		bgmSource.volume = bgmVolume;
		if (bgm == BGMData.None) {
			return;
		}
		bgmSource.clip = bgmClips[(int)bgm];
		bgmSource.loop = loop;
		bgmSource.Play();
	}

	public void SetBGMVolume(float v) {
		bgmVolume = v;
		// フェード中はフェード後に反映
		if (fadeCoroutine == null) {
			bgmSource.volume = v;
		}
	}

	public void SetSEVolume(float v) {
		seVolume = v;
		seSources.ForEach(s => s.volume = v);
	}
}
