/*
 * Range attack model for a unit: SetTargetIfNeeded gathers candidate units into a list, and
 * removeTargetIfNeeded takes them out. EnableAttack reports whether any listed target can be hit
 * now. Attack damages every listed target, spawns the effect at each one, and then prunes the
 * list. The target list is the only state these calls share.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitRangeAttackModel : UnitAttackController.IUnitAttackController
{
    /// <summary>
    /// Entries can become destroyed objects between calls, so every loop over this list checks for
    /// null before using an entry.
    /// </summary>
    List<GameObject> targetList = new List<GameObject>();
    float startRange;
    Transform thisTransform;
    GameObject effect;

    public UnitRangeAttackModel(float startRange, Transform transform, GameObject effect)
    {
        this.startRange = startRange;
        this.thisTransform = transform;
        this.effect = effect;
    }

    public void Attack(float attack, float magicAttack)
    {
        if (this.targetList.Count == 0)
        {
            return;
        }
        // Hits every listed target, not just those inside startRange.
        foreach (var target in targetList)
        {
            if (target != null)
            {
                var lifeComponent = target.GetComponent<UnitLifeComponent>();
                if (lifeComponent != null)
                {
                    lifeComponent.ChangeLife(attack, magicAttack);
                    if (this.effect != null)
                    {
                        Object.Instantiate(this.effect, target.transform.position, Quaternion.identity);
                    }
                }
            }
        }

        // Pruning runs after the foreach because removing entries while the list is being
        // enumerated would throw.
        this.targetList.RemoveAll((v) =>
        {
            if (v == null)
            {
                return true;
            }
            var life = v.GetComponent<UnitLifeComponent>();
            // Targets are dropped only when life is below zero; a target at exactly 0 stays in the
            // list.
            return life == null || life.GetLife() < 0;
        });
    }

    /// <summary>
    /// The toughness argument is ignored, so this overload behaves exactly like the two-argument
    /// Attack.
    /// </summary>
    public void Attack(float attack, float magicAttack, float dicreaseToughness)
    {
        this.Attack(attack, magicAttack);
    }

    public void SetTargetIfNeeded(GameObject targetCandidate)
    {
        // Candidates whose layer name contains "Range" are never targeted.
        if (LayerMask.LayerToName(targetCandidate.layer).Contains("Range"))
        {
            return;
        }

        if (this.targetList.Contains(targetCandidate))
        {
            return;
        }

        var life = targetCandidate.GetComponent<UnitLifeComponent>();
        // Only candidates with positive life are added; the Contains check above keeps duplicates
        // out.
        if (life != null && life.GetLife() > 0)
        {
            this.targetList.Add(targetCandidate);
        }
    }
    public void removeTargetIfNeeded(GameObject target)
    {
        if (this.targetList.Contains(target))
        {
            this.targetList.Remove(target);
        }
    }

    public bool EnableAttack()
    {
        var canAttack = false;
        foreach (var target in this.targetList)
        {
            // An attack is possible only when a living target lies within startRange of this
            // unit's position.
            if (target != null && this.startRange >= Vector3.Distance(target.transform.position, this.thisTransform.position))
            {
                var lifeComponent = target.GetComponent<UnitLifeComponent>();
                if (lifeComponent != null && lifeComponent.GetLife() > 0)
                {
                    canAttack = true;
                    break;
                }
            }
        }

        return canAttack;
    }
    /// <summary>
    /// A target that is listed but outside startRange makes this return false, because it forwards
    /// to EnableAttack.
    /// </summary>
    public bool HasTarget()
    {
        return this.EnableAttack();
    }
}
