using UnityEngine;

public class UnitEventController : MonoBehaviour {

	Animator anim;

    //破壊される時間
	public float destroyTime = 1.5f;

    /// <summary>
    /// Received through SendMessage from UnitLifeComponent. The collider is switched off so that
    /// others drop this unit as a target. The GetComponent calls assume that all of these
    /// components are present.
    /// </summary>
    void OnDeath() {
		anim = GetComponent<UnitAnimatorComponent> ().anim;
		anim.SetTrigger("death");

		gameObject.GetComponent<Collider2D>().enabled = false;
		gameObject.GetComponent<UnitMoveController>().enabled = false;
        //コルーチン自体の中断
		gameObject.GetComponent<UnitAttackController>().enabled = false;
        var coroutine = gameObject.GetComponent<UnitAttackController>().coroutine;
        if (coroutine != null) {
            // Disabling the attack component does not stop coroutines it already started, so the
            // stored coroutine is stopped explicitly, on the component that started it.
            gameObject.GetComponent<UnitAttackController>().StopCoroutine(coroutine);
        }

		gameObject.GetComponent<UnitLifeComponent>().enabled = false;
		gameObject.GetComponent<UnitToughnessComponent>().enabled = false;
		Destroy(gameObject, destroyTime);
	}
}
