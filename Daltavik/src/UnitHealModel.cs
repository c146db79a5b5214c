/*
 * Picks a heal target for a unit. Friendly units below max life are candidates and the leftmost by
 * x wins; with no target, the unit heals itself. Enemy-layer candidates are stored separately, so
 * attacking stays enabled while an enemy is near.
 */
using UnityEngine;

public class UnitHealModel : UnitAttackController.IUnitAttackController
{
    GameObject target;
    GameObject enemy;
    GameObject effect;
    GameObject self;
    UnitLifeComponent selfLife;
    string enemyLayerName;

    public UnitHealModel(GameObject self, GameObject effect, string otherLayer)
    {
        this.self = self;
        this.selfLife = self.GetComponent<UnitLifeComponent>();
        this.effect = effect;
        this.enemyLayerName = otherLayer;
    }
    public void Attack(float attack, float magicAttack)
    {
        // The attack values go to ChangeLife on the target, or on the unit itself when there is
        // none. The effect prefab is spawned only if that object has a UnitLifeComponent.
        GameObject targetObject;
        if (this.target != null)
        {
            targetObject = target;
        }
        else
        {
            targetObject = self;
        }

        var lifeComponent = targetObject.GetComponent<UnitLifeComponent>();
        if (lifeComponent != null)
        {
            lifeComponent.ChangeLife(attack, magicAttack);
            if (this.effect != null)
            {
                Object.Instantiate(this.effect, targetObject.transform.position, Quaternion.identity);
            }

        }
    }

    /// <summary>
    /// The toughness argument is ignored.
    /// </summary>
    public void Attack(float attack, float magicAttack, float dicreaseToughness)
    {
        this.Attack(attack, magicAttack);
    }

    public void SetTargetIfNeeded(GameObject targetCandidate)
    {
        // Checks run in order: Range layers are dropped, enemy-layer objects are stored as enemy,
        // the BaseCamp tag is dropped, and units at full life are dropped.
        if (LayerMask.LayerToName(targetCandidate.layer).Contains("Range"))
        {
            return;
        }
        if (LayerMask.LayerToName(targetCandidate.layer).Contains(this.enemyLayerName))
        {
            this.enemy = targetCandidate;
            return;
        }
        if (targetCandidate.tag == "BaseCamp")
        {
            return;
        }
        var targetLife = targetCandidate.GetComponent<UnitLifeComponent>();
        if (targetLife != null && targetLife.GetLife() == targetLife.maxLife)
        {
            return;
        }
        if (this.target == null)
        {
            this.target = targetCandidate;
        }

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
        if (this.enemy == target)
        {
            this.enemy = null;
        }
    }

    public bool EnableAttack()
    {
        // EnableAttack also counts a nearby enemy, but HasTarget does not. An enemy in range while
        // everyone is at full life enables attacking but reports no target.
        return this.target != null || this.enemy != null || this.selfLife.maxLife != this.selfLife.GetLife();
    }

    public bool HasTarget()
    {
        return this.target != null || this.selfLife.maxLife != this.selfLife.GetLife();
    }

}
