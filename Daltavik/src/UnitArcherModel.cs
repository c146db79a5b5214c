/*
 * Holds one target for a unit. Candidates on layers whose name contains "Range" are ignored, the
 * one with the smallest x is kept, and attacking is enabled whenever a target is held.
 */
using UnityEngine;

public class UnitArcherModel : UnitAttackController.IUnitAttackController
{
    GameObject target;
    public void Attack(float attack, float magicAttack)
    {

    }

    public void Attack(float attack, float magicAttack, float dicreaseToughness)
    {

    }

    public void SetTargetIfNeeded(GameObject targetCandidate)
    {
        if (LayerMask.LayerToName(targetCandidate.layer).Contains("Range"))
        {
            return;
        }

        if (this.target == null)
        {
            this.target = targetCandidate;
        }

        // Right after the field is filled the two x values are equal, so nothing changes.
        // Otherwise, a target at x=3 is replaced by a candidate at x=1.
        if (this.target.transform.position.x > targetCandidate.transform.position.x)
        {
            this.target = targetCandidate;
        }
    }
    public void removeTargetIfNeeded(GameObject target)
    {
        if (this.target == target)
        {
            this.target = null;
        }
    }

    public bool EnableAttack()
    {
        return this.target != null;
    }

    public bool HasTarget()
    {
        return this.EnableAttack();
    }

}
