/*
 * FinishAnimation destroys the parent GameObject, and this object with it.
 */
using UnityEngine;

public class AnimationLifeTimeController : MonoBehaviour {

	public void FinishAnimation() {
		Destroy (transform.parent.gameObject);
	}
}
