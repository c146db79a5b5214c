/*
 * Drives a unit's attack cycle. Start picks an attack model from attackType, the trigger callbacks
 * feed it targets, and Update starts the Attack coroutine whenever the model reports a live target
 * and neither attacking nor isInterval is set. The coroutine plays the attack animation and waits
 * happenAttackTime. It then either hands the shot to OnShot for Archer units, or plays a sound and
 * applies damage through the model, and finally clears the two flags on timers. UnitMoveController
 * reads attacking and EnableAttack to decide when to stop walking.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitAttackController : MonoBehaviour {

	public enum AttackType {
		Single,Range,Heal,Archer
	}

	[Tooltip("攻撃タイプ")]
	public AttackType attackType;

	public float attack;

	public float magicAttack;

	[Tooltip("耐久力の減少値")]
	public float decreaseToughness;

	public GameObject HitEffect;

	[HideInInspector]
	public bool attacking = false, isInterval = false;

	[Tooltip("攻撃Hit時のSE")]
	public SoundManager.SEData se = SoundManager.SEData.None;

	[Tooltip("サウンドチャネル")]
	public int soundChannel = 1;

	[Tooltip("攻撃間隔")]
	public float interval;

	[Tooltip("攻撃が発生する秒数")]
	public float happenAttackTime;

	[HideInInspector]
	public float AttackStartRange = 1;

	
	Animator anim;

	IUnitAttackController model;

	[HideInInspector]
	public Coroutine coroutine;

	void Start() {
		anim = GetComponent<UnitAnimatorComponent>().anim;
		if (attackType == AttackType.Single) {
			model = new UnitSingleAttackModel (transform, HitEffect);
		} else if (attackType == AttackType.Heal) {
			// The heal model is given the layer opposite its own: a layer name containing Player
			// gives Enemy, and any other name gives Player.
			string layer = LayerMask.LayerToName(gameObject.layer).Contains("Player") ? "Enemy" : "Player";
			model = new UnitHealModel (gameObject, HitEffect, layer);
		} else if (attackType == AttackType.Archer) {
			model = new UnitArcherModel ();
		}else {
			model = new UnitRangeAttackModel (AttackStartRange, transform, HitEffect);
		}
	}



	void Update() {
		if (model.EnableAttack() && !attacking && !isInterval) {
			OnAttackStart();
		}
	}


	/// <summary>
	/// 攻撃範囲の追加(Rangeだった場合ほぼ意味ないかも)
	/// </summary>
	/// <param name="col">Col.</param>
	void OnTriggerEnter2D(Collider2D col) {
		model.SetTargetIfNeeded (col.gameObject);
	}

	void OnTriggerStay2D(Collider2D col) {
		model.SetTargetIfNeeded (col.gameObject);
	}


	/// <summary>
	/// 攻撃対象が攻撃範囲から離れた場合に呼ばれる処理
	/// </summary>
	/// <param name="col">Col.</param>
	void OnTriggerExit2D(Collider2D col) {
		model.removeTargetIfNeeded (col.gameObject);
	}

	IEnumerator Attack() {
		if (TimeControl.Instance.timeScale != 0f) {
			// Returning before the flags are set lets Update try again on the next frame; when
			// timeScale is 0 the whole body is skipped in the same way.
			if (!model.HasTarget()) {
				yield break;
			}
			attacking = true;
			isInterval = true;
			anim.SetTrigger("attack");
			var waitTime = Time.time + happenAttackTime;
			yield return new WaitWhile(() => Time.time < waitTime);
			if (attackType == AttackType.Archer) {
				SendMessage ("OnShot", se);
			} else {
				// Only the sound depends on hasFinish; the damage below is applied either way.
				if (!GameObject.FindObjectOfType<GameManager> ().hasFinish) {
					if (se != SoundManager.SEData.None) {
						SoundManager.instance.PlaySE (se, soundChannel);
					} else {
						switch (attackType) {
						case AttackType.Heal:
							SoundManager.instance.PlaySE (SoundManager.SEData.Heal, 1);
							break;
						case AttackType.Range:
							SoundManager.instance.PlaySE (SoundManager.SEData.Fire, 2);
							break;
						case AttackType.Single:
							SoundManager.instance.PlaySE (SoundManager.SEData.Hit, 3);
							break;

						default:
							break;
						}
					}
				}
				model.Attack (attack, magicAttack, decreaseToughness);
			}
			// Timing example with happenAttackTime 0.4 and interval 1: the hit lands at 0.4s,
			// attacking clears at 0.7s and isInterval clears at 1.4s, so the interval is counted
			// from the hit.
			waitTime = Time.time + 0.3f;	
			yield return new WaitWhile(() => Time.time < waitTime);
			attacking = false;
			waitTime = Time.time + interval - 0.3f;
			yield return new WaitWhile(() => Time.time < waitTime);
			isInterval = false;
		}
	}


	void OnAttackStart() {
		coroutine = StartCoroutine (Attack());
	}

	public bool EnableAttack() {
		return model.EnableAttack ();
	}

	public interface IUnitAttackController {
		
		void SetTargetIfNeeded (GameObject targetCanditade);

		void removeTargetIfNeeded(GameObject target);

		bool EnableAttack();

		void Attack(float attack, float magickAttack, float dicreaseToughness);

		bool HasTarget();
	}
}
