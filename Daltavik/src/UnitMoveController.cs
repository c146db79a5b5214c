/*
 * Walks a unit along direction toward the opposing base camp and keeps the walk animation flag in
 * step. Each Update takes the first case that applies: attacking or a target in reach, then
 * knockback, then arriving at the base camp, and otherwise moving.
 */
using UnityEngine;

public class UnitMoveController : MonoBehaviour {

    public float speed;

    public Vector3 direction;

    UnitAttackController uac;

    UnitToughnessComponent utc;


    Animator anim;

    GameObject basecamp;

    /// <summary>
    /// 移動をしなくなる基地からの距離
    /// </summary>
    public float disableDistanceBetweenBasecamp = 1.5f;

    void Start() {
    uac = GetComponent<UnitAttackController>();
        anim = GetComponent<UnitAnimatorComponent>().anim;
        utc = GetComponent<UnitToughnessComponent>();
        // Needs at least one BaseCamp-tagged object on a layer other than this unit's. The first
        // such object is used, and if there is none the index throws.
        basecamp = System.Array.FindAll(GameObject.FindGameObjectsWithTag("BaseCamp"), a=>a.layer != gameObject.layer)[0];
    }


    void Update() {
        if (uac != null && uac.attacking) {
            if (anim != null && anim.GetBool("walk")) {
                anim.SetBool("walk", false);
            }
        } else if (uac != null && uac.EnableAttack()) {
            if (anim != null && anim.GetBool("walk")) {
                anim.SetBool("walk", false);
            }
        } else if (utc != null && utc.IsKnockBack) {
            anim.SetBool("walk", false);
        } else if(disableDistanceBetweenBasecamp >= Vector3.Distance(transform.position,basecamp.transform.position)){
			// Pins the unit at the stop distance. For example, a base camp at x 10 with distance
			// 1.5 and direction (1,0,0) gives x 8.5.
			float newX = basecamp.transform.position.x - disableDistanceBetweenBasecamp * direction.normalized.x;
			transform.SetPositionX (newX);
            anim.SetBool("walk",false);
        } else {

            transform.Translate(direction * speed * TimeControl.Instance.GetDeltaTime());

            if (anim != null && !anim.GetBool("walk")) {
                anim.SetBool("walk", true);
            }
        }
    }
}
