/*
 * A lazily created, game-wide speed factor applied to Unity's frame delta. Stop sets it to 0, and
 * Restart sets it to 1, or to 2 with the double-speed option.
 */
using UnityEngine;

/// <summary>
/// ゲーム内の時間の速さ。ポーズ中は0
/// </summary>
public class TimeControl {

	static TimeControl instance;

	public static TimeControl Instance {
		get {
			if (instance == null) {
				instance = new TimeControl();
			}
			return instance;
		}
	}

	public float timeScale = 1f;

	public float GetDeltaTime() {
		return Time.deltaTime * timeScale;
	}

	/// <summary>
	/// 時間を止める(通常の速さは設定から戻す)
	/// </summary>
	public void Stop() {
		timeScale = 0f;
	}

	/// <summary>
	/// 通常の速さに戻す(倍速設定なら2倍)
	/// </summary>
	public void Restart() {
		timeScale = OptionData.GetSpeed2x() ? 2f : 1f;
	}
}
