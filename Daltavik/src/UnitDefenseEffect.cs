/*
 * Shows feedback whenever UnitLifeComponent reports a defended hit. It subscribes to that
 * component's onDefense in Awake, unsubscribes in OnDestroy, and does nothing if the object has no
 * life component.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class UnitDefenseEffect : MonoBehaviour {
    [Header("物理防御")]
    [FormerlySerializedAs("effect")]
    public GameObject normalEffect;

    [FormerlySerializedAs("se")]
    public SoundManager.SEData normalSE;
    

    [Header("魔法防御")]
    public GameObject magickEffect;

    public SoundManager.SEData magickEffectSE;

    UnitLifeComponent life;


    void Awake() {
        life = GetComponent<UnitLifeComponent>();
        if (life != null) {
            life.onDefense += OnDefense;
        }
    }

    /// <summary>
    /// Each damage type spawns its own effect and plays its own sound on channel 5, but only when
    /// that type's effect prefab is set.
    /// </summary>
    void OnDefense(UnitLifeComponent.DamageType type, float damage) {
        if (normalEffect != null && type == UnitLifeComponent.DamageType.Normal) {
            Instantiate(normalEffect, transform.position, Quaternion.identity);
            SoundManager.instance.PlaySE(normalSE, 5);
        } 
        if (magickEffect != null && type == UnitLifeComponent.DamageType.Magick) {
            Instantiate(magickEffect, transform.position, Quaternion.identity);
            SoundManager.instance.PlaySE(magickEffectSE, 5);
        }
    }

    void OnDestroy() {
        if (life != null) {
            life.onDefense -= OnDefense;
        }
    }
}
