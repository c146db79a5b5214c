/*
 * Projectile that damages the first collider it enters that has a UnitLifeComponent. It plays its
 * sound on channel 3, spawns its effect there, then destroys itself; UnitWeaponShotComponent fills
 * its fields.
 */
using UnityEngine;

public class WeaponComponent : MonoBehaviour {

    [HideInInspector]
    public float attack;

    [HideInInspector]
    public float magicAttack;

    [HideInInspector]
    public GameObject effect;

    [HideInInspector]
    public SoundManager.SEData se;

    void OnTriggerEnter2D(Collider2D col) {
        var life = col.GetComponent<UnitLifeComponent>();
        if (life != null) {
            SoundManager.instance.PlaySE(se,3);
            life.ChangeLife(attack,magicAttack);
            if (effect != null) {
                GameObject.Instantiate(effect, col.transform.position, Quaternion.identity);
            }
            Destroy(gameObject);
        }
    }
}
