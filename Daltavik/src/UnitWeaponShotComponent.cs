/*
 * Handles the OnShot message from UnitAttackController for Archer units. It spawns weapon above
 * the unit, pushes it with shotForce, and copies the attacker's attack, magicAttack, HitEffect and
 * the given sound into its WeaponComponent. After hiddenTime it destroys the weapon if the weapon
 * has not already hit something.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof (UnitAttackController))]
public class UnitWeaponShotComponent : MonoBehaviour {

    public GameObject weapon;

    public float hiddenTime = 1;

    public float yOffset = 1;

    public Vector3 shotForce = new Vector3(1000,100,0);

    IEnumerator OnShot(SoundManager.SEData se) {
        var w = GameObject.Instantiate(weapon);
        var p = transform.position;
        w.transform.position = new Vector3(p.x, p.y + yOffset, 0);
        w.GetComponent<Rigidbody2D>().AddForce(shotForce);
        var wc = w.GetComponent<WeaponComponent>();
        wc.attack = GetComponent<UnitAttackController>().attack;
        wc.magicAttack = GetComponent<UnitAttackController>().magicAttack;
        wc.effect = GetComponent<UnitAttackController>().HitEffect;
        wc.se = se;

        var waitTime = Time.time + hiddenTime;
        yield return new WaitWhile(() => Time.time < waitTime);

        // A weapon that already hit something has destroyed itself and compares equal to null
        // here.
        if (w != null && w.activeSelf) {
            Destroy(w);
        }
    }
}
