/// <summary>
/// Callback receiving a UnitLifeComponent damage type and float damage amount.
/// </summary>
public delegate void OnDefense(UnitLifeComponent.DamageType type, float damage);
