/*
 * Caches the unit's Animator in Awake, from this object or else a child, so other components can
 * read anim from their Start.
 */
using UnityEngine;

public class UnitAnimatorComponent : MonoBehaviour {

	Animator _anim;

	[HideInInspector]
	public Animator anim {
		get {
			return _anim;
		}
	}

	void Awake() {
		if (_anim == null) {
			_anim = GetComponent<Animator>();
			if (_anim == null) {
				_anim = GetComponentInChildren<Animator>();
			}
		}
	}
}
