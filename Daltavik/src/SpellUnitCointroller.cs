using UnityEngine;
using System.Linq;

public class SpellUnitCointroller : MonoBehaviour {

    public float damage;

    /// <summary>
    /// Deals magic-only damage to every object tagged "Enemy" once, on spawn. A dying enemy, whose
    /// UnitLifeComponent is already gone, is passed over.
    /// </summary>
    void Start() {

        var enemies = GameObject.FindGameObjectsWithTag("Enemy");
        enemies.Select(a => a.GetComponent<UnitLifeComponent>()).Where(l => l != null).ToList().ForEach(l => l.ChangeLife(0, damage));

        Destroy(gameObject,1.5f); 

    }
}
