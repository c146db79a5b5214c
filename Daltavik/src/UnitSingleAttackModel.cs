/*
 * Melee attack model that keeps a single target. UnitAttackController passes it every object its
 * trigger touches through SetTargetIfNeeded, drops the target on trigger exit, asks EnableAttack
 * each frame, and calls Attack when the hit lands.
 */
using UnityEngine;
using System.Linq;

public class UnitSingleAttackModel : UnitAttackController.IUnitAttackController {

	GameObject target;

	GameObject effect;

	Transform thisTransform;

	public UnitSingleAttackModel(Transform transform, GameObject effect) {
		thisTransform = transform;
		this.effect = effect;
	}

	public void Attack(float attack, float magicAttack) {
		Attack (attack, magicAttack, 0);
	}

	/// <summary>
	/// Toughness is reduced only if the target survives, so a killing blow causes no knockback. A
	/// killed target is cleared so that a new one can be picked.
	/// </summary>
	public void Attack(float attack, float magicAttack, float dicreaseToughness) {
		if (target != null) {
			UnitLifeComponent life = target.GetComponent<UnitLifeComponent>();
			if (life != null) {
				life.ChangeLife(attack, magicAttack);
				if (effect != null) {
					GameObject.Instantiate(effect, target.transform.position, Quaternion.identity);
				}
			}

			UnitToughnessComponent tough = target.GetComponent<UnitToughnessComponent>();
			if (tough != null && life != null && life.GetLife() > 0) {
				tough.toughness -= dicreaseToughness;
			}
			if (life != null && life.GetLife() <= 0) {
				target = null;
			}
		}
	}

	public void SetTargetIfNeeded(GameObject targetCandidate) {
		if (LayerMask.LayerToName (targetCandidate.layer).Contains ("Range")) {
			return;
		}
		// An empty slot takes any candidate first; the checks below only decide whether to swap
		// it.
		if (target == null) {
			target = targetCandidate;
		}
		var candidateLife = targetCandidate.GetComponent<UnitLifeComponent> ();
		if (candidateLife == null || candidateLife.GetLife() <= 0) {
			return;
		}


		var targetLife = target.GetComponent<UnitLifeComponent> ();
		// A target with no life component, or one already dead, gives way to the living candidate.
		// Otherwise the nearer one wins: a target 3 away and a candidate 2 away means a switch.
		if (targetLife == null || targetLife.GetLife() <= 0) {
			target = targetCandidate;
		}
		float distance = Vector3.Distance (thisTransform.position, target.transform.position);
		float newTargetDistance = Vector3.Distance (thisTransform.position, targetCandidate.transform.position);
		if (distance > newTargetDistance) {
			target = targetCandidate;
		}
	}

	public void removeTargetIfNeeded(GameObject target) {
		if (this.target != null && this.target == target) {
			this.target = null;
		}
	}


	public bool EnableAttack() {
		if (target != null) {
			var life = target.GetComponent<UnitLifeComponent> ();
			if (life != null && life.GetLife () > 0) {
				return true;
			}
		}
		return false;
	}

	public bool HasTarget() {
		return EnableAttack ();
	}

}
