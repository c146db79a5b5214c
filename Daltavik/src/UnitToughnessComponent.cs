/*
 * Tracks how many hits a unit takes before it is knocked back. Pushing toughness below zero while
 * enabled starts OnKnockBack, which refills toughness, plays the hit trigger and sets IsKnockBack
 * for knockbackTime. During that time, FixedUpdate slides the unit along its move direction scaled
 * by knockBackDistance.
 */
using UnityEngine;
using System.Collections;

public class UnitToughnessComponent : MonoBehaviour {

	public float maxToughness;

	private float _toughness;

    public bool IsKnockBack;

    public float knockBackDistance = -2;

    float knockbackTime = 0.5f;

	[HideInInspector]
	public float toughness {
		get {
			return _toughness;
		}
		set {
			_toughness = value;
			// A value of exactly 0 does not trigger knockback. For example, max 5 reduced by 2 per
			// hit goes 3, 1, -1, then knocks back and resets to 5.
			if (value < 0 && enabled) {
				StartCoroutine ("OnKnockBack");
			}
		}
	}

	public IEnumerator OnKnockBack() {
		toughness = maxToughness;
		GetComponent<UnitAnimatorComponent> ().anim.SetTrigger ("hit");
        IsKnockBack = true;
        float waitTime = Time.time + knockbackTime;
        yield return new WaitWhile(() => Time.time < waitTime);
        IsKnockBack = false;
	}

    void FixedUpdate()
    {
        if (IsKnockBack)
        {
            var m = GetComponent<UnitMoveController>();
            if (m)
            {
                var direction = m.direction;
                transform.Translate(direction.normalized * knockBackDistance * TimeControl.Instance.GetDeltaTime());
            }
            
        }
    }

	void Awake () {
		_toughness = maxToughness;
	}
}
