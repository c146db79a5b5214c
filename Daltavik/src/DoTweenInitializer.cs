using UnityEngine;
using DG.Tweening;

public class DoTweenInitializer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Runs once and survives scene loads, so only one instance should be placed in the first
		// scene.
		DOTween.Init ();
		DontDestroyOnLoad(gameObject);
	}
}
