/*
 * Holds a unit's hit points and turns incoming attacks into damage or healing. ChangeLife applies
 * the defenses and notifies listeners. Update sends OnDeath once life reaches zero, then removes
 * this component so the message is not sent again.
 */
using UnityEngine;

public class UnitLifeComponent : MonoBehaviour {

    public enum DamageType
    {
        /// <summary>
        /// 物理ダメージ
        /// </summary>
        Normal,

        /// <summary>
        /// 魔法ダメージ
        /// </summary>
        Magick
    }

    public float defense,magicDefense;

    public float maxLife;
    
    float life;

    public OnDefense onDefense;

	void Update () {
        if (life <= 0) {
            SendMessage("OnDeath",SendMessageOptions.DontRequireReceiver);

            Destroy(this);
        }
	}

    void Start() {
        this.life = maxLife;
    }

    public void ChangeLife(float attack,float magicAttack) {
		// A negative attack heals: life minus attack rises and is clamped to maxLife, and
		// magicAttack is ignored.
		if (attack < 0) {
			life = Mathf.Clamp (life - attack, 0, maxLife);
			if (enabled) {
				SendMessage ("OnHeal", attack, SendMessageOptions.DontRequireReceiver);
			}
		} else {
			var data = new LifeChangedData ();
			data.beforeLife = life;
			// Each part is reduced by its own defense and floored at 0. For example, attack 10
			// against defense 4, plus magicAttack 5 against magicDefense 8, gives 6 + 0 = 6. Life
			// itself is not floored and can drop below 0.
			var normalDamage = Mathf.Clamp (attack - defense, 0, int.MaxValue);
			var magicDamage = Mathf.Clamp (magicAttack - magicDefense, 0, int.MaxValue);
			life -= normalDamage + magicDamage;

			// onDefense fires for any attack of at least 3 against a nonzero defense, even when
			// some damage still gets through.
			if (defense > 0 && attack >= 3 && onDefense != null) {
				onDefense.Invoke (DamageType.Normal, normalDamage);
			}
			if (magicDefense > 0 && magicAttack >= 3 && onDefense != null) {
				onDefense.Invoke (DamageType.Magick, magicDamage);
			}
			data.nowLife = life;
			// While this component is disabled, life still changes but OnHeal and OnDamage are not
			// sent.
			if (enabled) {
				SendMessage ("OnDamage", normalDamage + magicDamage, SendMessageOptions.DontRequireReceiver);
			}
		}

    }


	public float GetLife() {
		return life;
	}


    public struct LifeChangedData {
        public float beforeLife;
        public float nowLife;

    }
}
