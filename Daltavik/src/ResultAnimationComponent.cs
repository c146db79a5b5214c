/*
 * Exposes two methods that play the win and star sound effects set in the inspector; both default
 * to None.
 */
using UnityEngine;

public class ResultAnimationComponent : MonoBehaviour {

	public SoundManager.SEData winSE = SoundManager.SEData.None;
	public SoundManager.SEData starSE = SoundManager.SEData.None;

	public void OnWinSE() {
		// 勝利SE
		SoundManager.instance.PlaySE(winSE);
	}

	public void OnStartSE() {
		SoundManager.instance.PlaySE(starSE);
	}
}
