using UnityEngine;
using System.Linq;

public class SpellUnitCointroller : MonoBehaviour {

    public float damage;

    /// <summary>
    /// Deals magic-only damage to every object tagged "Enemy" once, on spawn. Each of those objects
    /// must have a UnitLifeComponent.
    /// </summary>
    void Start() {

        var enemies = GameObject.FindGameObjectsWithTag("Enemy");
        enemies.ToList().ForEach(a => a.GetComponent<UnitLifeComponent>().ChangeLife(0, damage));

        Destroy(gameObject,1.5f); 

    }
}
